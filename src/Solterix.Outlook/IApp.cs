namespace Solterix.Outlook
{
    /// <summary>
    /// Represents an Outlook AddIn application.
    /// </summary>
    public interface IApp
    {
        string AppName { get; }

        string Version { get; }

        string AssemblyPath { get; }

        string AppDataPath { get; }

        void Initialize();

        void Shutdown();
    }
}
