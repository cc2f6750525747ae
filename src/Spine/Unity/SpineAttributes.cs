using UnityEngine;

namespace Spine.Unity {
	/// <summary>
	/// Usable only on fields, at most once per field.
	/// </summary>
	[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : PropertyAttribute {
		public bool fallbackToTextField = false;
		public string dataField = string.Empty;
		public string startsWith = string.Empty;
		public bool includeNone = true;
	}

	/// <summary>
	/// Spine Atlas Region field. Use to select an atlas region by name.
	/// <para>The support atlas is defined in an atlasAssetField field path.</para>
	/// </summary>
	public class SpineAtlasRegion : PropertyAttribute {
		/// <summary>
		/// Path of the field holding the atlas asset whose region names are offered.
		/// </summary>
		public string atlasAssetField;

		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}
