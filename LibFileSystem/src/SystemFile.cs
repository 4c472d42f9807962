namespace LibFileSystem
{
    /// <summary>
    /// This class represents an "Attachment" by any sense of the word. While your software's databse-persisted object may be called Attachment, this object represents that object without extensions.
    /// This object is meant to be used as a placeholder that any consumer of the FileSystem package can use for storing their files into writable locations off-disk.
    /// This object is also required for the FileSystem package to know which parts of the given type are the minimum pieces of information required to do its task. 
    /// </summary>
    public class SystemFile
    {
        /// <summary>
        /// The whole file content as read from or written to disk; nothing here limits its size.
        /// </summary>
        public byte[] FileContent { get; set; }
        /// <summary>
        /// Just the file name with extension, e.g. "report.pdf", without any directory part.
        /// </summary>
        public string FileNamePlusExtension { get; set; }
    }
}
