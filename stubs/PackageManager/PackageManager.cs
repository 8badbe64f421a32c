// Stand-in for the OS package-deployment service (WinRT Windows.Management.Deployment.PackageManager): records staged and registered packages as files under the user's local app data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Windows.Foundation;

namespace Windows.Management.Deployment
{
    public enum DeploymentOptions { None = 0, StageInPlace = 0x400000 }

    public enum RemovalOptions { None = 0, PreserveRoamableApplicationData = 0x80, RemoveForAllUsers = 0x80000 }

    public class DeploymentResult
    {
        public string ErrorText { get; internal set; }
    }

    public struct DeploymentProgress { }

    public class PackageManager
    {
        // <local app data>/PackageManager/<package full name>.staged holds the package file's path; <name>.registered marks it registered.
        static readonly string Store = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PackageManager");

        public IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress> StagePackageAsync(Uri packageUri, IEnumerable<Uri> dependencyPackageUris, DeploymentOptions deploymentOptions)
        {
            string file = packageUri.LocalPath;
            if (!File.Exists(file)) return Finish(0x80073CF0, "The package could not be opened: " + file + " was not found");
            // The package full name is the file name without its extension.
            File.WriteAllText(Marker(Path.GetFileNameWithoutExtension(file), "staged"), file);
            return Finish(0, "");
        }

        public IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress> RegisterPackageAsync(Uri manifestUri, IEnumerable<Uri> dependencyPackageUris, DeploymentOptions deploymentOptions)
        {
            // The manifest lies in a folder named after the package full name.
            string name = Path.GetFileName(Path.GetDirectoryName(manifestUri.LocalPath));
            if (!File.Exists(Marker(name, "staged"))) return Finish(0x80070003, "The package " + name + " is not staged");
            File.WriteAllText(Marker(name, "registered"), "");
            return Finish(0, "");
        }

        public IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress> RemovePackageAsync(string packageFullName, RemovalOptions removalOptions)
        {
            // Removing for all users destages the package; otherwise only its registration goes.
            string state = removalOptions == RemovalOptions.RemoveForAllUsers ? "staged" : "registered";
            if (!File.Exists(Marker(packageFullName, state))) return Finish(0x80073CF1, "The package " + packageFullName + " is not " + state);
            File.Delete(Marker(packageFullName, "registered"));
            if (state == "staged") File.Delete(Marker(packageFullName, "staged"));
            return Finish(0, "");
        }

        static string Marker(string name, string state)
        {
            Directory.CreateDirectory(Store);
            return Path.Combine(Store, name + "." + state);
        }

        static Operation Finish(uint hresult, string errorText)
        {
            return new Operation
            {
                Status = hresult == 0 ? AsyncStatus.Completed : AsyncStatus.Error,
                ErrorCode = hresult == 0 ? null : new COMException(errorText, unchecked((int)hresult)),
                Result = new DeploymentResult { ErrorText = errorText }
            };
        }

        // The work is done before the operation is handed back, so a Completed handler is called as soon as it is set.
        class Operation : IAsyncOperationWithProgress<DeploymentResult, DeploymentProgress>
        {
            AsyncOperationWithProgressCompletedHandler<DeploymentResult, DeploymentProgress> completed;
            public DeploymentResult Result;
            public AsyncStatus Status { get; set; }
            public Exception ErrorCode { get; set; }
            public DeploymentResult GetResults() { return Result; }

            public AsyncOperationWithProgressCompletedHandler<DeploymentResult, DeploymentProgress> Completed
            {
                get { return completed; }
                set { completed = value; value?.Invoke(this, Status); }
            }
        }
    }
}
