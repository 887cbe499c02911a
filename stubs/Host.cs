// Stand-in for the host program's service interfaces (QuareFen.Core, QuareFen.Telemetry,
// QuareFen.Constants): declarations only, with the members the library calls. The host
// implements them and hands them in.
using System;
using System.Threading.Tasks;

namespace QuareFen.Core
{
    public class SynchronizationPrimitivesNames
    {
        private readonly string appId;

        public SynchronizationPrimitivesNames(string appId)
        {
            this.appId = appId;
        }

        public string FileFirstOpenMutexName => appId + ".FileFirstOpen";
    }
}

namespace QuareFen.Core.Contracts
{
    public interface IDispatcher
    {
        Task InvokeAsync(Func<Task> action);
    }

    public interface IActivationKeyProvider
    {
        bool TryGetActivationKey(out string key);
    }
}

namespace QuareFen.Core.Contracts.Interfaces
{
    public interface ILogger
    {
        void LogDebug(string message);
        void LogInfo(string message);
        void LogInfo(string message, Exception exception);
        void LogError(string message);
        void LogError(Exception exception);
        void LogError(string message, Exception exception);
    }

    public interface IQuarefenRegistries
    {
        bool IsNewInstallation();
    }
}

namespace QuareFen.Core.Contracts.DeviceIdentification
{
    public interface IDeviceIdProvider
    {
        string GetDeviceId();
    }
}

namespace QuareFen.Telemetry
{
    public enum SeverityLevel
    {
        Error
    }

    public interface ITelemetry
    {
        void SendMessage(string message, SeverityLevel severityLevel);
        void SendException(Exception exception);
        void SendException(string message, Exception exception);
    }
}

namespace QuareFen.Constants.AppInfo
{
    public class MsConnectAppInfo
    {
        public MsConnectAppInfo(string appId)
        {
            AppId = appId;
        }

        public string AppId { get; }
    }
}
