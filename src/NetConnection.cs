/*
 * Moves packages over a TCP connection with one reader and one writer thread. Other threads queue
 * outgoing packages and call FlushSendQueue to wake the writer. The writer serialises the whole
 * batch, zips it when over 500 bytes, and sends three ints (length, compressed flag, package
 * count) followed by the bytes. The reader parses the same frames and buffers packages accepted by
 * onPackageReceived until GetPackages collects them. Any exception on either thread disconnects
 * and calls onClientDisconnected.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Implements netConnection for a server
/// </summary>
public class NetConnection
{
	//network stuff	
	public bool bDisconnected;						
	/// <summary>
	/// Stamped on every received package as its sender, and compared with each outgoing package's
	/// sender so a package is not sent back on the connection it came from.
	/// </summary>
	public int id = EntityBase.NoEntityId;

	protected int estimatedSendStreamSize;

	//debug
	public long lastStreamLength;

	public NetConnection()
	{
	}

	//--------------------------
	// client functions
	//--------------------------
	public virtual bool Connect()
	{
		return true;
	}

	public virtual void Disconnect()
	{
		bDisconnected = true;
		// Wakes the writer if it is waiting, so it sees the flag and exits.
		writerThreadWaitHandle.Set();
	}

	public Package[] GetPackages()
	{
		// Locks the same object the reader thread uses when adding, so copying and clearing happen
		// as one step and no package is lost or returned twice.
		lock( ((ICollection)receivedPackages).SyncRoot )
		{
			Package[] packages = new Package[receivedPackages.Count];
			receivedPackages.CopyTo( packages );
			receivedPackages.Clear();
			return packages;
		}
	}

	public virtual void AddToSendQueue(Package _package)
	{
		lock(sendQueue)
		{
			sendQueue.Add(_package);
			// This is an estimate only; the writer resets it to 0 when it takes the queue.
			estimatedSendStreamSize += _package.GetEstimatedPackageSize();
		}
	}
	
	public virtual void AddToSendQueue(List<Package> _packages)
	{
		lock(sendQueue)
		{
			sendQueue.AddRange(_packages);
			foreach (Package p in _packages)
				estimatedSendStreamSize += p.GetEstimatedPackageSize();
		}
	}

	public virtual void FlushSendQueue()
	{
		lock(sendQueue)
		{
			if(sendQueue.Count>0)
			{
				// The AutoResetEvent stays signalled until the writer next waits, so a flush made
				// while it is busy is not lost.
				writerThreadWaitHandle.Set();
			}
		}
	}

	public virtual int GetEstimatedSendStreamSize(){
		return estimatedSendStreamSize;
	}

	protected void thread_CommReader(object _tcpClient){
		System.Net.Sockets.TcpClient client = (System.Net.Sockets.TcpClient)_tcpClient;
		System.Net.Sockets.NetworkStream tcpStream = client.GetStream();

		// The socket may be closed by the time the thread ends, so its address is kept.
		string remote = "" + client.Client.RemoteEndPoint;
		Debug.Log("Started thread_CommReader (" + remote + ")");

		byte[] sharedBuf = new byte[4096];
		try
		{
			while(!bDisconnected)
			{
				// Header order must match what the writer sends: byte length, 1 if compressed,
				// package count.
				int streamLength	= NetworkUtils.readInt(tcpStream);
				bool compressed 	= NetworkUtils.readInt(tcpStream) == 1;
				int numPackages		= NetworkUtils.readInt(tcpStream);

				if(streamLength<0)
				{
					throw new IOException("Invalid stream length " + streamLength);
				}

				// An empty frame is skipped and its package count ignored.
				if(streamLength==0)
				{
					continue;
				}

				// Read all bytes off the tcp stream (might take multiple TCP packages to fill out streamLength
				MemoryStream received = new MemoryStream();
				int remaining = streamLength;
				// A read may return fewer bytes than asked, so it loops; a return of 0 means the
				// remote side closed.
				while(remaining>0)
				{
					int read = tcpStream.Read(sharedBuf,0,System.Math.Min(remaining,sharedBuf.Length));
					if(read<=0)
						throw new EndOfStreamException();
					received.Write(sharedBuf,0,read);
					remaining-=read;
				}
				received.Position = 0;
				
				Stream stream = received;

				//Decompress if the stream is compressed
				if(compressed){
					
					//decompress (using shared buffer) - we save ~3kb per thread using the shared buffer instead of allocating one
					ZipInputStream zipInputStream = new ZipInputStream(stream);
					// Only the first zip entry is read, and the writer puts all data in one entry.
					zipInputStream.GetNextEntry();

					//copy to buffer and set the proper position in the MemoryStream
					MemoryStream uncompressBuf = new MemoryStream();
					
					ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(zipInputStream, uncompressBuf, sharedBuf);
					uncompressBuf.Position = 0;

					//Close input stream but don't dispose (we want to use the sharedBuffer)
					zipInputStream.IsStreamOwner = false;
					zipInputStream.Close();

					//Set stream to new MemoryStream (instead of original data packet)
					stream = uncompressBuf;
				}

				BinaryReader reader = new BinaryReader(stream);
				// Reads exactly numPackages: for 3 the test sees 3, 2 and 1, and stops at 0.
				while(numPackages-->0)
				{
					//read package
					PackageType packageId	= Package.ReadPackageType(reader);
					Package package			= Package.CreatePackage(packageId);
					package.SetSenderId(id);
					package.Read(reader);
					
					//DoWork
					if(onPackageReceived(packageId, package))
					{
						lock(((ICollection)receivedPackages).SyncRoot)
						{
							receivedPackages.Add(package);
						}
					}
				}
			}
		}
		catch(System.Exception e)
		{
			// Every exception, including end of stream, ends the loop and tears the connection
			// down.
			Debug.Log("ERROR in thread_CommReader: " + e.Message);
			Debug.Log("StackTrace: " + e.StackTrace);
			Disconnect();
			onClientDisconnected();
		}
		
		Debug.Log("Exited thread_CommReader(" + remote + ")");
	}

	
	
	protected void thread_CommWriter(object _tcpClient)
	{
		System.Net.Sockets.TcpClient	client = (System.Net.Sockets.TcpClient) _tcpClient;
		System.Net.Sockets.NetworkStream tcpStream = client.GetStream();

		string remote = "" + client.Client.RemoteEndPoint;
		Debug.Log("Started thread_CommWriter (" + remote + ")");

		byte[] sharedBuf = new byte[4096];

		List<Package> packagesToSend = new List<Package>();
		while(!bDisconnected)
		{
			//-------
			// determine if we have anything to send
			//-------
			int numWaiting = 0;
			lock(sendQueue)	numWaiting = sendQueue.Count;

			if(numWaiting==0)
			{
				// Waits outside the lock so producers can keep adding. It is woken by
				// FlushSendQueue or Disconnect; the queue may then be empty and the loop re-checks
				// bDisconnected.
				writerThreadWaitHandle.WaitOne();
			}

			//-------
			// take the queued packages
			//-------			
			lock(sendQueue)
			{
				//the queue itself stays, as it is what the producers lock
				packagesToSend.AddRange(sendQueue);
				sendQueue.Clear();
				estimatedSendStreamSize = 0;
			}

			//send all buffered packages
			if(packagesToSend.Count==0)
				continue;
			
			try{
				//-------
				// serialize packages
				//-------
				MemoryStream	memStream = new MemoryStream();
				BinaryWriter	writer = new BinaryWriter(memStream);
				int numToSend = 0;
				foreach(Package package in packagesToSend)
				{
					//make sure that the package is only send to the remote client and not back to the sender
					if (package.senderId == EntityBase.NoEntityId || package.senderId != id)
					{
						package.Write(writer);
						numToSend++;
					}
				}
				packagesToSend.Clear();
				memStream.Position = 0;
				
				//-------
				// compress serialized packages and send
				//-------
				bool compress = memStream.Length > 500;
				Stream outputStream = memStream;
				
				if (compress)
				{
					MemoryStream newStream = new MemoryStream();
					ZipOutputStream zip = new ZipOutputStream(newStream);
					
					// The reader never checks the entry name.
					ZipEntry entry = new ZipEntry("dummy name");
					zip.PutNextEntry(entry);
					
					ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(memStream, zip, sharedBuf);
					
					//don't close the memory stream because we want to reuse the buffer
					zip.IsStreamOwner = false;
					zip.Close();
					newStream.Position = 0;
					
					outputStream = newStream;
				}
				
				lastStreamLength = outputStream.Length;
				// When compressing, the length sent is that of the compressed bytes, which is what
				// the reader reads before unzipping.
				NetworkUtils.writeInt(tcpStream,(int)outputStream.Length);
				NetworkUtils.writeInt(tcpStream,(compress ? 1 : 0));
				NetworkUtils.writeInt(tcpStream,numToSend);

				ICSharpCode.SharpZipLib.Core.StreamUtils.Copy(outputStream, tcpStream, sharedBuf);
			}
			catch(System.Exception e)
			{
				Debug.Log("Error in thread_CommWriter: " + e.Message);
				Debug.Log("Stack Trace: " + e.StackTrace);
				Disconnect();
				onClientDisconnected();
			}
			
		}
		
		if(client.Connected)
			client.Close();
		
		Debug.Log("Exited thread_CommWriter(" + remote + ")");
	}

	//----------------------------
	// virtual functions
	//----------------------------
	protected virtual void onClientDisconnected(){}
	/// <summary>
	/// By default every received package is queued for GetPackages.
	/// </summary>
	protected virtual bool onPackageReceived(PackageType _packageId,Package _package){ return true; }
	//----------------------------

	//package pool
	protected List<Package> receivedPackages = new List<Package>();
	protected List<Package> sendQueue = new List<Package>();
	protected System.Threading.AutoResetEvent writerThreadWaitHandle = new System.Threading.AutoResetEvent(false); //flag to signal that main thread has prepared data to send
}
