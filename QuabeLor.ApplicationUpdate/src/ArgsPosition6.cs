/*
 * Named constants give the zero-based index of each value in an argument array. Two layouts exist:
 * ArgsPosition6 covers indexes 0–6, and ArgsPosition7 covers indexes 0–7.
 */
#region Using


#endregion

namespace QuabeLor.ApplicationUpdate
{
  public static class ArgsPosition6
  {
    public static int UpdateType { get { return 0; } }
    public static int Application { get { return 1; } }
    public static int Server { get { return 2; } }
    public static int Mode { get { return 3; } }
    public static int ConnectionString { get { return 4; } }
    public static int IsService { get { return 5; } }
    public static int EUID { get { return 6; } }
  }

  /// <summary>
  /// Port takes index 3 here, so Mode, ConnectionString and IsService each sit one index higher
  /// than in ArgsPosition6; Path has no counterpart there, and EUID has none here.
  /// </summary>
  public static class ArgsPosition7
  {
    public static int UpdateType { get { return 0; } }
    public static int Application { get { return 1; } }
    public static int Server { get { return 2; } }
    public static int Port { get { return 3; } }
    public static int Mode { get { return 4; } }
    public static int ConnectionString { get { return 5; } }
    public static int IsService { get { return 6; } }
    public static int Path { get { return 7; } }
  }

}
