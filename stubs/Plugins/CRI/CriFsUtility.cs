// Stands in for CRI File System's CriFsUtility.Install and CriFsInstallRequest: copies the bytes of
// a URL (or a local file) to a file, on a background thread.
using System;
using System.IO;
using System.Net;
using System.Threading;

/// <summary>
/// Starts the copy on a background thread as soon as the request is made. isDone, error and
/// progress are read from other threads through volatile fields and Interlocked. Dispose only sets
/// a flag that is checked between 32 KB chunks; a cancelled copy deletes its partial file and
/// leaves error null.
/// </summary>
public static class CriFsUtility
{
	public static CriFsInstallRequest Install(string srcPath, string dstPath)
	{
		return new CriFsInstallRequest(srcPath, dstPath);
	}
}

public class CriFsInstallRequest : IDisposable
{
	readonly string mDestinationPath;
	volatile bool mDone;
	volatile bool mCancel;
	volatile string mError;
	long mRead;
	long mLength = -1;

	public string sourcePath { get; private set; }

	public bool isDone
	{
		get { return mDone; }
	}

	public string error
	{
		get { return mError; }
	}

	public float progress
	{
		get
		{
			if (mDone)
			{
				return 1f;
			}
			long length = Interlocked.Read(ref mLength);
			return length > 0 ? (float)Interlocked.Read(ref mRead) / length : 0f;
		}
	}

	internal CriFsInstallRequest(string srcPath, string dstPath)
	{
		sourcePath = srcPath;
		mDestinationPath = dstPath;
		Thread thread = new Thread(Run);
		thread.IsBackground = true;
		thread.Start();
	}

	void Run()
	{
		try
		{
			Uri uri;
			if (!Uri.TryCreate(sourcePath, UriKind.Absolute, out uri))
			{
				uri = new Uri(Path.GetFullPath(sourcePath));
			}
			string dir = Path.GetDirectoryName(mDestinationPath);
			if (!string.IsNullOrEmpty(dir))
			{
				Directory.CreateDirectory(dir);
			}
			WebRequest request = WebRequest.Create(uri);
			if (request is HttpWebRequest)
			{
				request.Proxy = null;
			}
			using (WebResponse response = request.GetResponse())
			using (Stream input = response.GetResponseStream())
			using (FileStream output = File.Create(mDestinationPath))
			{
				Interlocked.Exchange(ref mLength, response.ContentLength);
				byte[] buffer = new byte[32 * 1024];
				int n;
				while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
				{
					if (mCancel)
					{
						throw new OperationCanceledException();
					}
					output.Write(buffer, 0, n);
					Interlocked.Add(ref mRead, n);
				}
			}
		}
		catch (Exception e)
		{
			if (!mCancel)
			{
				mError = e.Message;
			}
			try { File.Delete(mDestinationPath); } catch (Exception) { }
		}
		mDone = true;
	}

	// 途中なら中断する
	public void Dispose()
	{
		if (!mDone)
		{
			mCancel = true;
		}
	}
}
