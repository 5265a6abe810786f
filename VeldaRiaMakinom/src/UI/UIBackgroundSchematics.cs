/*
 * Configures up to four schematics that run around a UI background's open and close transitions.
 * Each schematic is started with the background passed to Schematic.Play and also attached as
 * selected data under the UI key. BeforeOpen, AfterOpen, BeforeClose and AfterClose forward the
 * caller's notify to the schematic only when that stage's wait flag is set; otherwise the
 * schematic runs without a completion callback. The Wait properties let a caller decide beforehand
 * whether to hold the transition until notify fires.
 */
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
	public class UIBackgroundSchematics : BaseData
	{
		[EditorHelp("Before Open Schematic", "Select a schematic asset that will be started before opening the background (i.e. before using 'Open State Change').")]
		[EditorLabel("The background is available as selected data via the selected key 'ui'.")]
		public AssetSource<MakinomSchematicAsset> beforeOpenSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		[EditorHelp("Wait", "Wait for the schematic to finish before actually opening the background ('Open State Change').\nIf disabled, the schematic will play while the background opens.")]
		[EditorIndent]
		[EditorCondition("beforeOpenSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		public bool beforeOpenWait = false;

		[EditorHelp("After Open Schematic", "Select a schematic asset that will be started after opening the background (i.e. 'Open State Change' finished).")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> afterOpenSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		[EditorHelp("Wait", "Wait for the schematic to finish before actually determining the background as open (allowing controls).\nIf disabled, the schematic will play while the background can be controlled.")]
		[EditorIndent]
		[EditorCondition("afterOpenSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		public bool afterOpenWait = false;

		[EditorHelp("Before Close Schematic", "Select a schematic asset that will be started before closing the background (i.e. before using 'Close State Change').")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> beforeCloseSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		[EditorHelp("Wait", "Wait for the schematic to finish before actually closing the background ('Close State Change').\nIf disabled, the schematic will play while the background closes.")]
		[EditorIndent]
		[EditorCondition("beforeCloseSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		public bool beforeCloseWait = false;

		[EditorHelp("After Close Schematic", "Select a schematic asset that will be started after closing the background (i.e. 'Close State Change' finished).")]
		[EditorSeparator]
		public AssetSource<MakinomSchematicAsset> afterCloseSchematicAsset = new AssetSource<MakinomSchematicAsset>();
		[EditorHelp("Wait", "Wait for the schematic to finish before actually determining the background as closed.\nIf disabled, the schematic will play while the background reports as closed.")]
		[EditorIndent]
		[EditorCondition("afterCloseSchematicAsset.HasAsset", true)]
		[EditorEndCondition]
		public bool afterCloseWait = false;

		/// <summary>
		/// True only when an asset is stored and the wait flag is set, which are the exact cases
		/// where the matching stage method starts a schematic that carries notify. In any other
		/// case waiting for notify would never end.
		/// </summary>
		public virtual bool WaitBeforeOpen { get { return beforeOpenSchematicAsset.StoredAsset != null && beforeOpenWait; } }
		public virtual bool WaitAfterOpen { get { return afterOpenSchematicAsset.StoredAsset != null && afterOpenWait; } }
		public virtual bool WaitBeforeClose { get { return beforeCloseSchematicAsset.StoredAsset != null && beforeCloseWait; } }
		public virtual bool WaitAfterClose { get { return afterCloseSchematicAsset.StoredAsset != null && afterCloseWait; } }

		#region Interface

		/// <summary>
		/// Overload without a completion callback. With a null asset it starts nothing and returns
		/// false, so the result tells whether a schematic was started.
		/// </summary>
		protected virtual bool StartSchematic(MakinomSchematicAsset asset, IUIBackground background)
		{
			if (asset != null)
			{
				// We use a special selected data to refer to the background here.
				SelectedDataHandler selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.UI, background);
				// Play schematic with selected data!
				Schematic.Play(asset, background, null, null, null, true, true, null, selectedData, null);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The notify is passed on as the schematic's finish callback; if it is null, nothing is
		/// called back. A null asset returns false and never invokes notify, so the caller must not
		/// wait in that case.
		/// </summary>
		protected virtual bool StartSchematic(MakinomSchematicAsset asset, IUIBackground background, Notify notify)
		{
			if (asset != null)
			{
				// We use a special selected data to refer to the background here.
				SelectedDataHandler selectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.UI, background);
				// Play schematic with selected data!
				Schematic.Play(asset, background, null, null, null, true, true, null, selectedData, notify);
				return true;
			}
			return false;
		}

		public virtual bool BeforeOpen(IUIBackground background, Notify notify)
		{
			// Example: with an asset stored and beforeOpenWait false, the schematic starts and
			// true is returned, but notify is replaced by null, so opening continues alongside the
			// schematic. The other three stages follow the same pattern.
			return StartSchematic(beforeOpenSchematicAsset.StoredAsset, background, beforeOpenWait ? notify : null);
		}

		public virtual bool AfterOpen(IUIBackground background, Notify notify)
		{
			return StartSchematic(afterOpenSchematicAsset.StoredAsset, background, afterOpenWait ? notify : null);
		}

		public virtual bool BeforeClose(IUIBackground background, Notify notify)
		{
			return StartSchematic(beforeCloseSchematicAsset.StoredAsset, background, beforeCloseWait ? notify : null);
		}

		public virtual bool AfterClose(IUIBackground background, Notify notify)
		{
			return StartSchematic(afterCloseSchematicAsset.StoredAsset, background, afterCloseWait ? notify : null);
		}

		#endregion
	}
}
