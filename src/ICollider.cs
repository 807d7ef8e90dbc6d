public interface ICollider
{
    void Entered();
    void Exited();
}
