/*
 * Appends timestamped lines to log.html in the working directory. The first call of a run writes a
 * header, and any exception turns logging off for the rest of the run. Nothing is written when
 * GameData.XBOX is set.
 */
using System;
using System.IO;

namespace DaldeRio.engineCore.utils {
    public class Logger {

		private static bool created = false;
		private static bool canWrite = true;

		private static void init() {
			// FileMode.Create truncates an existing log, so each run starts with an empty file.
			var writer = new StreamWriter( new FileStream( "log.html", FileMode.Create, FileAccess.Write ) );
			writer.BaseStream.Position = writer.BaseStream.Length;

			writer.WriteLine( "<br>" );
			writer.WriteLine( "<hr />" );
			writer.WriteLine( "created at " + DateTime.Now.ToLongDateString() + " : " + DateTime.Now.ToLongTimeString() + "<br>" );
			writer.WriteLine( "<hr />" );

			writer.Close();

			created = true;
		}

		public static void log( string info ) {
			if ( GameData.XBOX || !canWrite ) return;

			try {
				if ( !created ) init();
				string logLine = DateTime.Now.ToLongTimeString() + ": " + info + "<br>";

				var writer = new StreamWriter( new FileStream( "log.html", FileMode.Append, FileAccess.Write ) );
				writer.WriteLine( logLine );

				writer.Close();
			} catch ( Exception ) {
				canWrite = false;
			}
		}
    }
}
