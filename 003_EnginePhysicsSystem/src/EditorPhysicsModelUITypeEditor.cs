/*
 * Provides a property-grid editor for physics model resource strings. It opens a modal dialog
 * through ResourceUtils with the "PhysicsModel" resource type. It returns the edited string only
 * if the dialog reports success; otherwise the incoming value comes back unchanged.
 */
using System;
using System.ComponentModel;

using Engine.Utils;

namespace Engine.PhysicsSystem
{
	public class EditorPhysicsModelUITypeEditor : System.Drawing.Design.UITypeEditor
	{
		/// <summary>
		/// Constructs an instance.
		/// </summary>
		public EditorPhysicsModelUITypeEditor()
		{
		}

		/// <summary>
		/// Shows browse dialog.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Any value that is not a string, other than null, fails this cast.
			string v = (string)value;
			if (ResourceUtils.DoUITypeEditorEditValueDelegate("PhysicsModel", ref v))
				return v;

			return value;
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}
	}

}
