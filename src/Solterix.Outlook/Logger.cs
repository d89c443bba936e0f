/*
 * Configures the process-wide Serilog logger at construction, hands out loggers tagged with a
 * source type, and flushes the file on Shutdown, so construct it before any GetLogger call and
 * call Shutdown last.
 */
using System;
using System.IO;
using Serilog;

namespace Solterix.Outlook
{
    /// <summary>
    /// Writes the application log with Serilog into the Logs folder of the application data path.
    /// </summary>
    public class Logger
    {
        public Logger(IApp app)
        {
            // shared: true lets other processes, such as the test host's ReadWrite-shared reader,
            // open the log while it is being written.
            Log.Logger = new LoggerConfiguration()
                .MinimumLevel.Debug()
                .WriteTo.File(Path.Combine(app.AppDataPath, "Logs", app.AppName + ".log"), shared: true,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {SourceContext}: {Message:lj}{NewLine}{Exception}")
                .CreateLogger();
        }

        public ILogger GetLogger(Type source)
        {
            return Log.ForContext(source);
        }

        public ILogger GetLogger<T>()
        {
            return Log.ForContext<T>();
        }

        public void Shutdown()
        {
            Log.CloseAndFlush();
        }
    }
}
