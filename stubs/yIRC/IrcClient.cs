// Stand-in for the yIRC library: an IRC client over TCP with the members the chat calls. A reader
// thread collects the server's lines; ListenOnce hands them to the events without waiting.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace yIRC
{
	public enum SendType { Message }

	public enum ReceiveType { Unknown, ChannelMessage, QueryMessage, Error, Name }

	public class ConnectionException : Exception
	{
		public ConnectionException(string message, Exception inner) : base(message, inner) { }
	}

	public class ChannelInfo
	{
		public string Channel;
	}

	// One line from the server: ":prefix COMMAND params :trailing".
	public class IrcMessageData
	{
		public string RawMessage;
		public string Nick;
		public string Command;
		public string[] Params;
		public string Channel;
		public string Message;
		public ReceiveType Type;

		internal IrcMessageData(string line)
		{
			RawMessage = line;
			string rest = line;
			if (rest.StartsWith(":")) {
				int space = rest.IndexOf(' ');
				string prefix = space < 0 ? rest.Substring(1) : rest.Substring(1, space - 1);
				Nick = prefix.Split('!')[0];
				rest = space < 0 ? string.Empty : rest.Substring(space + 1);
			}
			int colon = rest.IndexOf(" :");
			string head = colon < 0 ? rest : rest.Substring(0, colon);
			Message = colon < 0 ? null : rest.Substring(colon + 2);
			string[] words = head.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			Command = words.Length > 0 ? words[0] : string.Empty;
			Params = words.Length > 1 ? words[1..] : new string[0];
			if (Command == "PRIVMSG" && Params.Length > 0) {
				Type = Params[0].StartsWith("#") ? ReceiveType.ChannelMessage : ReceiveType.QueryMessage;
				if (Type == ReceiveType.ChannelMessage)
					Channel = Params[0];
			} else if (Command == "353" && Params.Length > 0) {
				Type = ReceiveType.Name;
				Channel = Params[Params.Length - 1];
			} else if (Command == "ERROR") {
				Type = ReceiveType.Error;
			}
		}
	}

	public class IrcEventArgs : EventArgs
	{
		public IrcMessageData Data;
	}

	public class ErrorEventArgs : IrcEventArgs
	{
		public string ErrorMessage;
	}

	public class NamesEventArgs : IrcEventArgs
	{
		public string[] UserList;
	}

	public delegate void IrcEventHandler(object sender, IrcEventArgs e);
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
	public delegate void NamesEventHandler(object sender, NamesEventArgs e);

	public class IrcClient
	{
		public interface IListConsumer<T>
		{
			void Add(T entry);
			void Clear();
			void Finished();
		}

		public Encoding Encoding = Encoding.UTF8;
		public int SendDelay;
		public bool ActiveChannelSyncing;
		public IListConsumer<ChannelInfo> ChannelListConsumer { get; private set; }

		public event ErrorEventHandler OnError;
		public event IrcEventHandler OnRawMessage;
		public event NamesEventHandler OnNames;

		TcpClient tcp;
		StreamWriter writer;
		readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();
		volatile bool open;
		Thread reading;

		public bool IsConnected { get { return open; } }

		public void RegisterChannelListConsumer(IListConsumer<ChannelInfo> consumer)
		{
			ChannelListConsumer = consumer;
		}

		public void Connect(string address, int port)
		{
			try {
				tcp = new TcpClient(address, port);
			} catch (SocketException e) {
				throw new ConnectionException("Could not connect to " + address + ":" + port + ": " + e.Message, e);
			}
			NetworkStream stream = tcp.GetStream();
			writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
			var reader = new StreamReader(stream, Encoding);
			open = true;
			reading = new Thread(() => {
				try {
					string line;
					while ((line = reader.ReadLine()) != null)
						received.Enqueue(line);
				} catch (IOException) {
				} catch (ObjectDisposedException) {
				}
				open = false;
			}) { IsBackground = true };
			reading.Start();
		}

		public void Login(string nick, string realname, int usermode, string username)
		{
			WriteLine("NICK " + nick);
			WriteLine("USER " + username + " " + usermode + " * :" + realname);
		}

		// Handles the lines that have arrived so far; blocking is not supported.
		public void ListenOnce(bool blocking)
		{
			string line;
			while (received.TryDequeue(out line)) {
				var data = new IrcMessageData(line);
				if (data.Command == "PING")
					WriteLine("PONG :" + data.Message);
				else if (data.Type == ReceiveType.Error && OnError != null)
					OnError(this, new ErrorEventArgs { Data = data, ErrorMessage = data.Message });
				if (OnRawMessage != null)
					OnRawMessage(this, new IrcEventArgs { Data = data });
				if (data.Type == ReceiveType.Name && OnNames != null)
					OnNames(this, new NamesEventArgs { Data = data, UserList = (data.Message ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) });
			}
		}

		public void Join(string channel) { WriteLine("JOIN " + channel); }

		public void Part(string channel) { WriteLine("PART " + channel); }

		public void SendMessage(SendType type, string destination, string message)
		{
			WriteLine("PRIVMSG " + destination + " :" + message);
		}

		// The server closes the connection once it has taken the QUIT.
		public void Disconnect()
		{
			WriteLine("QUIT");
			reading.Join(1000);
			open = false;
			tcp.Close();
		}

		void WriteLine(string line)
		{
			try {
				writer.WriteLine(line);
			} catch (IOException e) {
				open = false;
				throw new ConnectionException("Connection lost", e);
			}
		}
	}
}
