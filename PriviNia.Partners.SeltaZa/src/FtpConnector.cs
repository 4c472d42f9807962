/*
 * Gives SFTP access through SSH.NET. Each public method builds a fresh client from the stored
 * host, port and user name, with either the private key bytes or the password. It then connects,
 * does one listing or transfer and disposes the client, so no connection is kept between calls.
 */
using System.IO;
using System.Linq;
using FluentFTP;
using Renci.SshNet;

namespace PriviNia.Partners.SeltaZa
{
	public class FtpConnector
	{
		public string Host { get; }
		public string Username { get; }
		public byte[] KeyFile { get; }
		public string Password { get; }
		public int Port { get; }
		public string SandboxFolder { get; }

	    public FtpConnector(string host, string sandboxFolder, string username, string password, int port)
		{
			this.Host = host;
			this.SandboxFolder = sandboxFolder;
			this.Username = username;
			this.Password = password;
			this.Port = port;
		}

		public FtpConnector(string host, string username, string password, int port)
		{
			this.Host = host;
			this.Username = username;
			this.Password = password;
			this.Port = port;
		}

		public FtpConnector(string host, string username, byte[] keyFileBytes, int port)
		{
			this.Host = host;
			this.Username = username;
			this.KeyFile = keyFileBytes;
			this.Port = port;
		}

		private SftpClient GetConnection()
		{
			SftpClient conn;

			// Key authentication is used whenever KeyFile is set; the password constructors leave
			// it null, which selects password authentication.
			if (KeyFile != null)
			{
				// PrivateKeyFile parses the key when it is constructed, so the stream can be
				// disposed before the client connects.
				using (var ms = new MemoryStream(KeyFile))
				{
					conn = new SftpClient(Host, Port, Username, new PrivateKeyFile(ms));
				}
			}
			else
			{
				conn = new SftpClient(Host, Port, Username, Password);
			}

			return conn;
		}

		public void GetAllFiles(string destination)
		{
			using (var conn = GetConnection())
			{
				conn.Connect();
				// Only regular files are kept and entries with zero length are skipped, so
				// directories and empty remote files are never downloaded.
				var files = conn.ListDirectory("./").Where(f => f.IsRegularFile && f.Length > 0);

				foreach (var file in files)
				{
					// Each file keeps its remote name, and FileMode.Create overwrites any local
					// file with that name.
					var filePath = Path.Combine(destination, file.Name);
					using (var fs = new FileStream(filePath, FileMode.Create))
					{
						conn.DownloadFile(file.FullName, fs);
						fs.Close();
					}

					// The remote modification time is applied only after the stream is closed,
					// because writing to the file would reset the local timestamp.
					File.SetLastWriteTime(filePath, file.LastWriteTime);
				}

				conn.Disconnect();
			}
		}

		public void TestConnection()
		{
			using (var conn = GetConnection())
			{
				conn.Connect();
			}
		}

		public void WriteFile(string fileName, MemoryStream stream, string remoteDirectory = "./")
		{
			using (var conn = GetConnection())
			{
				conn.Connect();

				var path = Path.Combine(remoteDirectory, fileName);
				// Passing true lets the upload overwrite an existing remote file.
				conn.UploadFile(stream, path, true);
			}
		}

		public bool WriteFileSafe(string fileName, MemoryStream stream, string remoteDirectory = "./") // checks if file is available before upload, if so will not continue
		{
			using (var conn = GetConnection())
			{
				conn.Connect();

				var filePath = Path.Combine(remoteDirectory, fileName);

				// The method returns false if the path already exists and uploads nothing; it
				// returns true only after an upload.
				if (conn.Exists(filePath))
				{
					return false;
				}

				conn.UploadFile(stream, filePath, true);
				return true;
			}
		}

		public void WriteText(string fileName, string file, string remoteDirectory = null)
		{
			using (var conn = GetConnection())
			{
				conn.Connect();

				// The directory is joined by plain concatenation, so it needs a trailing
				// separator. With null, "a.txt" becomes "/a.txt".
				var path = $"{(remoteDirectory ?? "/")}{fileName}";

				if (conn.Exists(path))
					conn.DeleteFile(path);

				conn.WriteAllText(path, file);
			}
		}
	}
}
