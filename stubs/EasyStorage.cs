// STAND-IN for EasyStorage (a third-party XNA library around the Xbox storage device).
// IAsyncSaveDevice here is a small working replacement: it stores each file as a real
// file under a folder of this machine (the user's application-data folder unless told otherwise).
using System;
using System.IO;

namespace EasyStorage
{
    // what a save or load does with the open file
    public delegate void FileAction(Stream stream);

    public interface IAsyncSaveDevice
    {
        void Save(string containerName, string fileName, FileAction saveAction);
        void Load(string containerName, string fileName, FileAction loadAction);
        bool FileExists(string containerName, string fileName);
    }

    // each container is a folder under RootDirectory, each file a file in it
    public class PCSaveDevice : IAsyncSaveDevice
    {
        public string RootDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public void Save(string containerName, string fileName, FileAction saveAction)
        {
            Directory.CreateDirectory(Path.Combine(RootDirectory, containerName));
            using (FileStream stream = File.Create(Path.Combine(RootDirectory, containerName, fileName)))
                saveAction(stream);
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(Path.Combine(RootDirectory, containerName, fileName)))
                loadAction(stream);
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(Path.Combine(RootDirectory, containerName, fileName));
        }
    }
}
