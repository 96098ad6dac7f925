/*
 * Exposes one backup server service for the whole process through MEF. A private static instance,
 * built on first use, composes the parts of its own assembly into itself, and BackupServerService
 * returns whatever export of IBackupServerService that assembly provides. A composition failure is
 * only written to the console.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Reflection;

namespace ObsaVio.BackupPlugin
{
	public class BackupClientServices
	{
		static readonly BackupClientServices Instance = new BackupClientServices();

		CompositionContainer _container;
		[Import(typeof(IBackupServerService))]
		private IBackupServerService _backupServerService
		{
			get;
			set;
		}

		public static IBackupServerService BackupServerService { get { return Instance._backupServerService; } }

		BackupClientServices()
		{
			Compose();
		}

		private bool Compose()
		{
			var asm = Assembly.GetAssembly(this.GetType());
			var cat = new AggregateCatalog();

			cat.Catalogs.Add(new AssemblyCatalog(asm));

			// The empty ExportProvider array means parts come only from this one assembly's
			// catalog.
			_container = new CompositionContainer(cat, new ExportProvider[0]);
			try
			{
				_container.ComposeParts(this);
			}
			catch (CompositionException compositionException)
			{
				Console.WriteLine(compositionException.Message);
				return false;
			}
			return true;
		}
	}
}
