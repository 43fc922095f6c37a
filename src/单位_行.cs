/// <summary>
/// Row numbers with a meaning; both are compared with 判断_行 where the other scans write 0, the
/// row of a unit outside the lawn.
/// </summary>
public static class 单位_行
{
    public const int 中立 = 0;
    public const int 除去自己 = 0;
}
