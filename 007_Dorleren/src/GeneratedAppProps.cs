// 
// This class Defines application properties that can and should
// be specified at build time. These can be used at runtime as
// application constants.

public static class GeneratedAppProps {
  public const string Version = "7.29.1+6f36140f";
  public const string AppUpdateUrlOverride = "";
}
