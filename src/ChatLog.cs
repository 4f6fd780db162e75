using System.Collections.Generic;

/// <summary>
/// The last lines of one chat channel, shown joined by a separator.
/// </summary>
public class ChatLog
{
	private readonly int max;
	private readonly string separator;
	private readonly Queue<string> lines = new Queue<string>();

	public ChatLog(int max, string separator)
	{
		this.max = max;
		this.separator = separator;
	}

	public void add(string line)
	{
		lines.Enqueue(line);
		while (lines.Count > max)
			lines.Dequeue();
	}

	public override string ToString()
	{
		return string.Join(separator, lines);
	}
}
