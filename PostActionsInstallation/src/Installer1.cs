/*
 * Installer that, after the base commit, runs a bundled driver setup program from the install
 * target directory unless each of three named DLLs is found under the system directory.
 * ExistDriverFTDI checks the DLLs one at a time through the recursive DirSearch, which shares a
 * found flag and a depth counter by reference. Install and Uninstall only defer to the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Security.Permissions;
using System.Diagnostics;
using Microsoft.Win32;
using System.CodeDom.Compiler;

namespace PostActionsInstallation
{
	[RunInstaller(true)]
	public class Installer1 : Installer
	{
		/// <summary>
		/// The start directory is depth 0, so DirSearch searches directories down to depth 9.
		/// </summary>
		private const Int32 MAX_LEVELS = 10;

		private System.ComponentModel.IContainer components;

		public Installer1()
		{
			InitializeComponent();
		}

		[SecurityPermission(SecurityAction.Demand)]
		public override void Commit(IDictionary savedState)
		{
			base.Commit(savedState);
			string Path = System.IO.Path.Combine(Context.Parameters["targetdir"], "drivers\\CDM21228_Setup.exe");
			var driverFtdiPresent = ExistDriverFTDI(System.Environment.SystemDirectory);
			// The setup program is started and awaited only when some DLL is missing, so Commit
			// blocks until it exits.
			if (!driverFtdiPresent)
			{
				using (Process compiler = Process.Start(Path))
				{
					compiler.WaitForExit();
				}
			}
		}

		private void DeleteDriverInstaller(string path)
		{
			System.IO.File.Delete(path);
		}

		public bool ExistDriverFTDI(string dir)
		{
			string[] dlls = { "ftbusui.dll", "ftd2xx.dll", "ftserui2.dll" };
			bool result = false;
			int level = 0;

			foreach (string dll in dlls) {
				// The flag must be cleared first, because DirSearch returns at once while found is
				// true.
				result = false;
				DirSearch(dir, dll, ref result, ref level);
				// One missing DLL gives false; all three must be found for true.
				if (result == false) { return result; }
				level = 0;
			}
			return result;
		}
		
		static void DirSearch(string sDir, string dll, ref bool found, ref int level)
		{
			bool levelLimit = false;
			bool fonudLimit = false;

			if (level == MAX_LEVELS) { 
				levelLimit = true;
			}
			if (found == true) { 
				fonudLimit = true; 
			}
			try
			{
				// Once a match is recorded, every remaining recursive call returns here without
				// listing its directory.
				if ((levelLimit == true) || (fonudLimit == true))
				{
					return;
				}

				foreach (string f in Directory.GetFiles(sDir, dll))
				{
					found = true;
				}

				foreach (string d in System.IO.Directory.GetDirectories(sDir))
				{
					level++;
					DirSearch(d, dll, ref  found, ref level);
					level--;
				}

			}
			catch (System.Exception)
			{
				// An exception while listing a directory sets found to false, including a match
				// that was recorded earlier.
				found = false;
			}
		}

		[SecurityPermission(SecurityAction.Demand)]
		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);
		}

		[SecurityPermission(SecurityAction.Demand)]
		public override void Uninstall(IDictionary savedState)
		{
			base.Uninstall(savedState);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
