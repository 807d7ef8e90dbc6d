public interface IAI
{
    void IAmHit();
}
