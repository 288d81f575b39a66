using System.IO;

/// <summary>
/// Writes a comma-separated report, line by line, to a file it starts afresh.
/// </summary>
public class CSVLogger
{
	string	m_file;

	public CSVLogger(string file)
	{
		m_file = file;
		File.WriteAllText(m_file, string.Empty);
	}

	public void WriteLine(string line)
	{
		File.AppendAllText(m_file, line + "\n");
	}
}
