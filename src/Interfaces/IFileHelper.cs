/*
 * Declares file operations addressed by name: existence checks, text reads and writes, listing,
 * deleting, opening streams and saving image data.
 */
using System.Collections.Generic;
using System.IO;

namespace BriroMex.Interfaces
{
    public interface IFileHelper
    {
        bool Exists(string filename);
        void WriteText(string filename, string text);
        string ReadText(string filename);
        IEnumerable<string> GetFiles();
        void Delete(string filename);
        Stream GetStream(string _Path);
        bool SaveImage(Stream _data, string _path);
    }
}
