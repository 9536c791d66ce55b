// Stand-in for XNA's Microsoft.Xna.Framework.Storage (the console's storage device), which MonoGame
// does not have. There is one device, always connected and chosen at once; a container is a folder
// named after it in the user's local application data, so saved files outlive the program.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public bool IsConnected { get { return true; } }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return Complete(new StorageDevice(), callback);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((Task<object>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), displayName);
            Directory.CreateDirectory(folder);
            return Complete(new StorageContainer(folder), callback);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((Task<object>)result).Result;
        }

        static IAsyncResult Complete(object value, AsyncCallback callback)
        {
            Task<object> task = Task.FromResult(value);
            if (callback != null)
                callback(task);
            return task;
        }
    }

    public sealed class StorageContainer
    {
        readonly string m_folder;

        internal StorageContainer(string folder)
        {
            m_folder = folder;
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return new FileStream(Path.Combine(m_folder, file), fileMode);
        }
    }
}
