using System;
using System.IO;
using Newtonsoft.Json;

namespace PriviNia.Core
{
    /// <summary>
    /// Keeps run state that a runner reads back on a later run: each object is written as JSON to
    /// a file named after its type in the PriviNia folder of the common application data folder.
    /// </summary>
    public static class PriviNiaReader
    {
        public static string Folder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PriviNia");

        /// <summary>
        /// Writes the object; a failure to write is swallowed, so saving run state never fails a
        /// run. Returns whether the object was written.
        /// </summary>
        public static bool SaveSafe(object value)
        {
            try
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllText(Path.Combine(Folder, value.GetType().Name + ".json"), JsonConvert.SerializeObject(value));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
