/// <summary>
/// Values run from 0 in declaration order, so inserting a member shifts every later value.
/// </summary>
enum Mode
{
    BIG_IDEAL,//負荷軽減
    BIG,//裏波止め
    BIG_FIX,//反映
    SAVE,//省電力モード
    SAVE2	//負荷軽減（省電力）
}
