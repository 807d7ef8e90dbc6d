public interface IHitter
{
    void HitNPC();
}
