using UnityEngine;

public interface IHitter
{
    void HitNPC();
}

public interface ICollider
{
    void Entered();
    void Exited();
}

public interface IAI
{
    void IAmHit();
}

public interface IThrowable
{
    void Thrown(Vector3 throwVector);
}
