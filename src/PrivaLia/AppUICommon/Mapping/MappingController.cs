using PrivaLia.AppEngine.Accounts;
using PrivaLia.AppEngine.Runtime;
using PrivaLia.AppSpec;
using PrivaLia.AppSpec.Mapping;
using PrivaLia.AppUICommon.Actions;
using PrivaLia.AppUICommon.Controllers;
using System;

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
				ChangeMapReferences, CanEdit);
			newMapAction = new ControllerAction(this, ActionNameCategory.NewMap, "New Map...",
				ChangeMapReferences, CanEdit);
			removeMapAction = new ControllerAction(this, ActionNameCategory.RemoveMap, "Remove Map",
				ChangeMapReferences, () => CanEdit() && CurrentApplicationItem is MapBinder);
			mapRefPropertiesAction = new ControllerAction(this, ActionNameCategory.MapRefProperties, "Map Properties...",
				ChangeMapReferences, () => CurrentApplicationItem is MapBinder);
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
		/// The object expressions drive maps with.
		/// </summary>
		public object GetMapExpressionAPI()
		{
			// The expression API of maps is the map renderer's (later pass).
			throw new NotImplementedException();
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

		private void ChangeMapReferences()
		{
			// Map references are created, changed and removed in the server's repository through the
			// map renderer's dialogs (later pass); MapReferencesListChanged then tells the views.
			throw new NotImplementedException();
		}
	}
}
