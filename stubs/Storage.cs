// Stand-in for the XNA 3.1 console storage of Microsoft.Xna.Framework.Storage, which no package
// serves: the one storage device is this machine's disk, and a container is a folder under the
// user's local application data folder.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected { get { return true; } }

        public StorageContainer OpenContainer(string titleName)
        {
            string path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
