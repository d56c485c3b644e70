/// <summary>
/// The block of a Sleep level: BlockBtn does not hand it out, and it never moves.
/// </summary>
public class BlockSleep : BlockBase
{
    protected override void OnStart()
    {
        base.OnStart();
        canNotMove = true;
    }
}
