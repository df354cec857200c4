using System.Diagnostics;

namespace Pleasant.Core
{
	/// <summary>
	/// Runs a program: started and left to run, or run to its end with its output kept.
	/// </summary>
	public class CoreProcess
	{
		public CoreProcess(string fileName) : this(fileName, null) { }

		public CoreProcess(string fileName, string arguments)
		{
			FileName = fileName;
			Arguments = arguments;
		}

		public string FileName { get; set; }

		public string Arguments { get; set; }

		public string WorkingDirectory { get; set; }

		public string StandardOutput { get; private set; }

		public string StandardError { get; private set; }

		public int ExitCode { get; private set; }

		/// <summary>Starts the program (or opens the file or URI) through the shell, without waiting.</summary>
		public void Start()
		{
			Process.Start(new ProcessStartInfo(FileName, Arguments ?? "") { UseShellExecute = true, WorkingDirectory = WorkingDirectory ?? "" })?.Dispose();
		}

		/// <summary>Runs the program to its end, keeping its exit code and what it wrote.</summary>
		public void ExecuteAndSaveOutput()
		{
			var startInfo = new ProcessStartInfo(FileName, Arguments ?? "")
			{
				UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true,
				WorkingDirectory = WorkingDirectory ?? "",
			};
			using (var process = Process.Start(startInfo))
			{
				// The error stream is read alongside, so a full pipe on either side cannot stall the program.
				var error = process.StandardError.ReadToEndAsync();
				StandardOutput = process.StandardOutput.ReadToEnd();
				StandardError = error.Result;
				process.WaitForExit();
				ExitCode = process.ExitCode;
			}
		}
	}
}
