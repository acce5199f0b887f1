/// <summary>
/// Values shared across scenes. The level menu that sets nowLevel and mapID is not in these files.
/// cake1 and cake2 are placeholders: the real strings are not part of these files, so the checks in
/// Level and EenmyPerson refuse them.
/// </summary>
public class MyDefine
{
    public static int nowLevel = 1;
    public static int mapID = 1;

    public static bool isFightStart;
    public static bool isStoped;
    public static bool isBack;
    public static bool isBuying;
    public static bool isMapBlocksShowed;
    public static bool sceneMusicOn;

    public static float volumn = 1;

    public static string cake1 = new string('0', 40);
    public static string cake2 = new string('0', 40);
}
