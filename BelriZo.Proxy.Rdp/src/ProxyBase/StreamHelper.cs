using System;
using System.IO;

namespace BelriZo.Proxy.Rdp.ProxyBase
{
	public static class StreamHelper
	{
		/// <returns>An empty byte[] means end of stream.</returns>
		public static byte[] ReadOnce(Stream inStream, int bufferSize)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				int read;
				// Reading goes on while a read fills the whole buffer, because more data may be
				// waiting. With a bufferSize of 4096, a 5000-byte message takes two reads. Exactly
				// 4096 bytes starts a third read that waits for more data.
				do
				{
					byte[] buffer = new byte[bufferSize];
					IAsyncResult r = inStream.BeginRead(buffer, 0, buffer.Length, null, null);
					bool waitOne = r.AsyncWaitHandle.WaitOne(2000, false);
					if(waitOne)
					{
						read = inStream.EndRead(r);
						ms.Write(buffer, 0, read);
					}
					else
					{
						read = inStream.EndRead(r);
						ms.Write(buffer, 0, read);
					}
				} while (read == bufferSize);
				return ms.ToArray();
			}
		}
	}
}
