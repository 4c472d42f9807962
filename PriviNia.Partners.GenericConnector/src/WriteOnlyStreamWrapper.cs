using System;
using System.IO;

namespace PriviNia.Partners.GenericConnector
{
    /// <summary>
    /// Shows a stream as write-only and unseekable, so a ZipArchive in create mode writes each
    /// entry straight through (with data descriptors) instead of seeking back over it.
    /// </summary>
    internal class WriteOnlyStreamWrapper : Stream
    {
        private readonly Stream _inner;

        public WriteOnlyStreamWrapper(Stream inner)
        {
            _inner = inner ?? throw new ArgumentNullException(nameof(inner));
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        public override long Length => throw new NotSupportedException();
        public override long Position
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count) => _inner.Write(buffer, offset, count);
        public override void Flush() => _inner.Flush();
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
