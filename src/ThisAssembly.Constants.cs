/// <summary>
/// Provides information about the git repository the project is built from.
/// </summary>
#pragma warning disable 1591 // Disable "Missing XML comment for publicly visible type or member"

internal static class ThisAssembly
{
  internal const string AssemblyConfiguration = "Release";
  /// <summary>
  /// Each of the four parts must stay within 0 to 65535.
  /// </summary>
  internal const string AssemblyFileVersion = "3.0.58.25981";
  /// <summary>
  /// The part after the plus sign is the first ten characters of GitCommitId, so change both values
  /// together.
  /// </summary>
  internal const string AssemblyInformationalVersion = "3.0.58+657d0b9fc5";
  internal const string AssemblyName = "SelveNex";
  /// <summary>
  /// This stays at major.0.0.0 while the file version moves, so builds within one major version
  /// keep the same assembly identity.
  /// </summary>
  internal const string AssemblyVersion = "3.0.0.0";
  /// <summary>Gets the SHA-1 commit ID of the current repository build.</summary>
  internal const string GitCommitId = "657d0b9fc5794958615bff78a10c45083125009f";
  /// <summary>Gets the full timestamp of the git commit.</summary>
  internal static readonly System.DateTime GitCommitDate = new System.DateTime(638333072070000000L, System.DateTimeKind.Utc);
  internal const bool IsPrerelease = false;
  internal const bool IsPublicRelease = true;
  /// <summary>Holds the root namespace for the project.</summary>
  internal const string RootNamespace = "SelveNex";
}
