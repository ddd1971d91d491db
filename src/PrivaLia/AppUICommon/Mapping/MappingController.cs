using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Mapping;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using System;
using System.IO;
using System.Windows.Forms;

namespace PrivaLia.AppUICommon.Mapping
{
	/// <summary>
	/// Controller of the maps: the map references of the repository the user may see, the map shown,
	/// and the map reference actions of the catalog menu.
	/// </summary>
	public class MappingController : BaseController
	{
		private readonly MapMode mapMode;
		private BaseAction openMapFileAction;
		private BaseAction newMapAction;
		private BaseAction removeMapAction;
		private BaseAction mapRefPropertiesAction;

		/// <summary>
		/// Raised when map references are added, removed or changed.
		/// </summary>
		public event EventHandler OnMapReferencesListChanged;

		/// <summary>
		/// The controller for the user's map mode.
		/// </summary>
		public MappingController(MapMode mapMode)
		{
			this.mapMode = mapMode;
		}

		#region State

		/// <summary>
		/// What the user may do with maps.
		/// </summary>
		public MapMode MapMode
		{
			get { return mapMode; }
		}

		/// <summary>
		/// The binder controller maps are opened with.
		/// </summary>
		public BinderController BinderController { get; set; }

		/// <summary>
		/// The data controller maps take their data from.
		/// </summary>
		public DataController DataController { get; set; }

		/// <summary>
		/// The map shown, null when none.
		/// </summary>
		public OpenedMap ActiveMap { get; set; }

		#endregion

		#region Actions

		/// <summary>Adds a map reference from a map file.</summary>
		public BaseAction OpenMapFileAction { get { return openMapFileAction; } }

		/// <summary>Creates a new map reference.</summary>
		public BaseAction NewMapAction { get { return newMapAction; } }

		/// <summary>Removes the current map reference.</summary>
		public BaseAction RemoveMapAction { get { return removeMapAction; } }

		/// <summary>Shows the properties of the current map reference.</summary>
		public BaseAction MapRefPropertiesAction { get { return mapRefPropertiesAction; } }

		#endregion

		/// <summary>
		/// Creates the map reference actions; changing references needs MapMode.Edit.
		/// </summary>
		public override void InitializeActions()
		{
			base.InitializeActions();
			openMapFileAction = new ControllerAction(this, ActionNameCategory.OpenMapFile, "Add Map Reference...",
				() => AddMapReference(new OpenFileDialog()), CanEdit);
			newMapAction = new ControllerAction(this, ActionNameCategory.NewMap, "New Map...",
				() => AddMapReference(new SaveFileDialog()), CanEdit);
			removeMapAction = new ControllerAction(this, ActionNameCategory.RemoveMap, "Remove Map",
				RemoveMap, () => CanEdit() && CurrentApplicationItem is MapBinder);
			mapRefPropertiesAction = new ControllerAction(this, ActionNameCategory.MapRefProperties, "Map Properties...",
				ShowMapProperties, () => CurrentApplicationItem is MapBinder);
			Actions.AddRange(new BaseAction[] { openMapFileAction, newMapAction, removeMapAction, mapRefPropertiesAction });
		}

		/// <summary>
		/// The map references of the repository.
		/// </summary>
		public AppObjectCollection<MapReferenceSpec> GetAllMapReferences()
		{
			AppObjectRepository repository = CVEngine.Instance.GetAppObjectProvider();
			return repository.FindAll<MapReferenceSpec>();
		}

		/// <summary>
		/// Whether the user may see the map.
		/// </summary>
		public bool CanAccessMap(MapReferenceSpec mapReference)
		{
			return mapReference != null
				&& CVEngine.Instance.CurrentUser.EffectiveObjectRights.GetRights(mapReference.AppSpecification.RecordId).CanRead;
		}

		/// <summary>
		/// The object expressions drive maps with: this controller (its active map and map references).
		/// </summary>
		public object GetMapExpressionAPI()
		{
			return this;
		}

		/// <summary>
		/// Tells the views that the map references changed.
		/// </summary>
		protected void MapReferencesListChanged()
		{
			EventHandler handler = OnMapReferencesListChanged;
			if (handler != null)
			{
				handler(this, System.EventArgs.Empty);
			}
		}

		private bool CanEdit()
		{
			return mapMode == MapMode.Edit;
		}

		/// <summary>
		/// Adds a reference to the map file the user picks (an existing one, or a new empty map file), named
		/// after the file.
		/// </summary>
		private void AddMapReference(FileDialog dialog)
		{
			using (dialog)
			{
				dialog.Filter = "Maps (*.map)|*.map|All files (*.*)|*.*";
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				if (!File.Exists(dialog.FileName))
				{
					File.WriteAllText(dialog.FileName, string.Empty);
				}
				MapReferenceSpec mapReference = new MapReferenceSpec { MapFile = dialog.FileName };
				mapReference.AppObjectName = Path.GetFileNameWithoutExtension(dialog.FileName);
				CVEngine.Instance.GetAppObjectProvider().Save(mapReference, null);
			}
			MapReferencesListChanged();
		}

		private void RemoveMap()
		{
			MapReferenceSpec mapReference = ((MapBinder)CurrentApplicationItem).MapReference;
			if (MessageBox.Show(string.Format("Remove the map {0}?", mapReference.AppObjectName), "Remove Map", MessageBoxButtons.YesNo) != DialogResult.Yes)
			{
				return;
			}
			CVEngine.Instance.GetAppObjectProvider().Delete(AppSpecCategory.MapReference, mapReference.AppObjectName, null);
			if (ActiveMap != null && ActiveMap.MapReference.AppObjectName == mapReference.AppObjectName)
			{
				ActiveMap = null;
			}
			MapReferencesListChanged();
		}

		private void ShowMapProperties()
		{
			MapReferenceSpec mapReference = ((MapBinder)CurrentApplicationItem).MapReference;
			MessageBox.Show(string.Format("Map: {0}\r\nFile: {1}", mapReference.AppObjectName, mapReference.MapFile), "Map Properties");
		}
	}
}
