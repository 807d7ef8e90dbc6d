using UnityEngine;

public interface IThrowable
{
    void Thrown(Vector3 throwVector);
}
