/*
 * Static stream helpers. ReadFully calls Stream.Read in a loop until the requested byte range is
 * filled, and fails if the stream ends first. Copy moves a source into a destination through a
 * caller-supplied buffer until Read reports no more data.
 */
using System;
using System.IO;
namespace ICSharpCode.SharpZipLib.Core{
	public sealed class StreamUtils{
		private StreamUtils()
		{
		}
		public static void ReadFully(Stream stream, byte[] buffer)
		{
			StreamUtils.ReadFully(stream, buffer, 0, buffer.Length);
		}
		public static void ReadFully(Stream stream, byte[] buffer, int offset, int count)
		{
			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}
			if (buffer == null)
			{
				throw new ArgumentNullException("buffer");
			}
			if (offset < 0 || offset > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("offset");
			}
			if (count < 0 || offset + count > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("count");
			}
			while (count > 0)
			{
				// Read may return fewer bytes than asked for, so the loop moves offset forward and
				// shrinks count. A result of zero while bytes are still owed means the stream
				// ended early.
				int readCount = stream.Read(buffer, offset, count);
				if (readCount <= 0)
				{
					throw new EndOfStreamException();
				}
				offset += readCount;
				count -= readCount;
			}
		}
		public static void Copy(Stream source, Stream destination, byte[] buffer)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (destination == null)
			{
				throw new ArgumentNullException("destination");
			}
			if (buffer == null)
			{
				throw new ArgumentNullException("buffer");
			}
			if (buffer.Length < 128)
			{
				throw new ArgumentException("Buffer is too small", "buffer");
			}
			bool copying = true;
			while (copying)
			{
				int readCount = source.Read(buffer, 0, buffer.Length);
				if (readCount > 0)
				{
					destination.Write(buffer, 0, readCount);
				}
				else
				{
					// The destination is flushed once, after the source returns zero bytes, and
					// not after each write.
					destination.Flush();
					copying = false;
				}
			}
		}
	}
}
