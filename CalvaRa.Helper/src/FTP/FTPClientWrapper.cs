/*
 * Wraps an FTPConnection so callers see FTPException codes instead of library errors. The
 * constructor only stores the connection details. Open or OpenPassive must succeed before
 * ChangeDirectory, SendFile, GetFile or ReadFile, which otherwise throw code 1. Each operation
 * turns a caught error into a code chosen by searching the message text, and every transfer uses
 * binary mode.
 */
using System;
using System.IO;
using System.Text;

namespace CalvaRa.Helper.FTP
{
	public class FTPClientWrapper : IDisposable
	{
		private FTPConnection ftpClient;
		private string remoteHost;
		private string name;
		private string password;
		private int port;

		protected bool _wasOpened = false;

		/// <summary>
		/// Defaults to port 21, the standard FTP control port.
		/// </summary>
		public FTPClientWrapper(string _remoteHost, string _name, string _password) : this(_remoteHost, 21, _name, _password) { }

		public FTPClientWrapper(string _remoteHost, int _port, string _name, string _password)
		{
			this.remoteHost = _remoteHost;
			this.port = _port;
			this.name = _name;
			this.password = _password;

			// The connection is created here but not connected; Dispose closes it.
			this.ftpClient = new FTPConnection();
		}

		public virtual void Open()
		{
			try
			{
				this.ftpClient.Open(this.remoteHost, port, this.name, this.password);
				// Set only after Open returns, so a failed connect leaves _wasOpened unchanged.
				this._wasOpened = true;
			}
			catch (Exception exc)
			{
				// The checks run in order, so a message containing both the connect text and 530
				// yields code 5.
				if (exc.Message.Contains("Couldn't connect to remote server"))
					throw new FTPException(5);
				else if (exc.Message.Contains("530"))
					throw new FTPException(6);
				else
					throw new FTPException(7);
			}
		}

		public virtual void OpenPassive()
		{
			try
			{
				// Same as Open except that passive mode is requested; the error mapping is
				// identical.
				this.ftpClient.Open(this.remoteHost, port, this.name, this.password, FTPMode.Passive);
				this._wasOpened = true;
			}
			catch (Exception exc)
			{
				if (exc.Message.Contains("Couldn't connect to remote server"))
					throw new FTPException(5);
				else if (exc.Message.Contains("530"))
					throw new FTPException(6);
				else
					throw new FTPException(7);
			}
		}

		public virtual void ChangeDirectory(string newDir)
		{
			try
			{
				if (!this._wasOpened)
					throw new FTPException(1);
				this.ftpClient.SetCurrentDirectory(newDir);
			}
			catch (FTPException)
			{
				// Rethrows code 1 unchanged; without this catch the general handler below would
				// remap it to code 3.
				throw;
			}
			catch (Exception exc)
			{
				if (exc.Message.Contains("550"))
					throw new FTPException(2);
				else if (exc.Message.Contains("Unable to read data"))
					throw new FTPException(4);
				else
					throw new FTPException(3);
			}
		}

		public virtual void SendFile(string local, string remote)
		{
			try
			{
				if (!this._wasOpened)
					throw new FTPException(1);
				this.ftpClient.SendFile(local, remote, FTPFileTransferType.Binary);
			}
			catch (FTPException)
			{
				throw;
			}
			catch (Exception exc)
			{
				// Here 550 maps to code 2, as in ChangeDirectory, while the downloads map it to 8.
				if (exc.Message.Contains("550"))
					throw new FTPException(2);
				else
					throw new FTPException(10);
			}
		}

		public virtual void GetFile(string remote, string local)
		{
			try
			{
				if (!this._wasOpened)
					throw new FTPException(1);
				this.ftpClient.GetFile(remote, local, FTPFileTransferType.Binary);
			}
			catch (FTPException)
			{
				throw;
			}
			catch (Exception exc)
			{
				if (exc.Message.Contains("Unable to read data"))
					throw new FTPException(4);
				else if (exc.Message.Contains("550"))
					throw new FTPException(8);
				else
					throw new FTPException(9);
			}
		}

		public virtual string ReadFile(string remote)
		{
			try
			{
				if (!this._wasOpened)
					throw new FTPException(1);

				// The whole remote file is buffered in memory, then decoded as UTF-8.
				using (MemoryStream stm = new MemoryStream())
				{
					this.ftpClient.GetStream(remote, stm, FTPFileTransferType.Binary);
					return Encoding.UTF8.GetString(stm.ToArray());
				}
			}
			catch (FTPException)
			{
				throw;
			}
			catch (Exception exc)
			{
				if (exc.Message.Contains("Unable to read data"))
					throw new FTPException(4);
				else if (exc.Message.Contains("550"))
					throw new FTPException(8);
				else
					throw new FTPException(9);
			}
		}

		public virtual void Dispose()
		{
			if (this.ftpClient != null)
			{
				// Close errors are swallowed so that disposing an unopened or broken connection
				// does not throw.
				try { this.ftpClient.Close(); }
				catch { }
			}
		}

		public string Host
		{
			get { return this.remoteHost; }
		}

		public string Name
		{
			get { return this.name; }
		}

		public string Password
		{
			get { return this.password; }
		}

		public int Port
		{
			get { return this.port; }
		}

		/// <summary>
		/// Never cleared in this class, so it stays true even after Dispose.
		/// </summary>
		public virtual bool WasOpened
		{
			get { return this._wasOpened; }
		}
	}
}
