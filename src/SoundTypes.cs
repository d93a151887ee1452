/// <summary>
/// The sounds SoundManagerController.PlaySound can play, one for each of its clips.
/// </summary>
public enum SoundTypes
{
    BanDan,
    pDie,
    pChao,
    eChet,
    eChet2,
    eNo,
    anItem,
    bomP,
    eChet3,
    anItemDan,
    NoMaybay,
    eChem,
    lose,
    BanDanLua,
    BanDanPhao,
    bomMBay,
    eBanDan,
    eHet
}
