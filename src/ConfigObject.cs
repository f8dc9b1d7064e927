/*
 * Carries one CultureInfo, set by the sole constructor and readable through the read-only
 * UICulture property; the class is marked [Serializable] for serializers that honor that
 * attribute.
 */
#region

using System;
using System.Globalization;
using System.Windows.Forms;

#endregion

namespace Dallefen {
	[Serializable]
	public class ConfigObject {

		private CultureInfo uiCulture = CultureInfo.InvariantCulture ;
//---------------------------------------------------------------------------
		public ConfigObject( CultureInfo aCulture) {
			uiCulture = aCulture ;
		}
//---------------------------------------------------------------------------
		public CultureInfo UICulture {
			get {
				return uiCulture;
			}
		}
	}
}
