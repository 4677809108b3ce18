// Stands in for the Facebook SDK's FB (social sign-in). A plain stand-in: nobody is signed in.
public static class FB
{
    public static bool IsLoggedIn { get { return false; } }
}
