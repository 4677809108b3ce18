// Stands in for the WebMediator web view plugin. A plain stand-in: it shows nothing and
// only keeps the url, margins and visibility, so that a test can read them.
public static class WebMediator
{
    public static string Url { get; private set; }
    public static int Left { get; private set; }
    public static int Top { get; private set; }
    public static int Right { get; private set; }
    public static int Bottom { get; private set; }
    public static bool Visible { get; private set; }

    public static void Install() {}
    public static bool IsVisible() { return Visible; }
    public static void LoadUrl(string url) { Url = url; }
    public static void SetMargin(int left, int top, int right, int bottom)
    {
        Left = left; Top = top; Right = right; Bottom = bottom;
    }
    public static void Show() { Visible = true; }
    public static void Hide() { Visible = false; }
}
