/*
 * Forwards file checks, text reads and writes, deletion, streams and image saves to the platform's
 * IFileHelper from DependencyService; only GetFiles changes the result.
 */
namespace BriroMex.Common{
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using BriroMex.Interfaces;
    using System.IO;

    class FileHelper : IFileHelper, IDisposable{
        /// <summary>
        /// Resolved once per FileHelper instance; every method delegates to it.
        /// </summary>
        IFileHelper fileHelper = DependencyService.Get<IFileHelper>();
        public bool Exists(string filename){
            return fileHelper.Exists(filename);
        }
        public void WriteText(string filename, string text){
            fileHelper.WriteText(filename, text);
        }
        public string ReadText(string filename){
            return fileHelper.ReadText(filename);
        }
        public IEnumerable<string> GetFiles(){
            var files = new List<string>();

                var paths = fileHelper.GetFiles();
                foreach (var path in paths)
                {
                    // Path.GetFileName drops the folders, so a path ending in folder/a.txt yields
                    // a.txt.
                    files.Add(Path.GetFileName(path));
                }
            return files;
        }
        public void Delete(string filename){
            fileHelper.Delete(filename);
        }
        public Stream GetStream(string _Path)
        {
            return fileHelper.GetStream(_Path);
        }

        public bool SaveImage(Stream _data, string _path)
        {
            return fileHelper.SaveImage(_data,_path);
        }

        /// <summary>
        /// Nothing to release, and the platform helper is not disposed.
        /// </summary>
        public void Dispose(){ }
    }

}
