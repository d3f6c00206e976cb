/*
 * An image box control that passes mouse-over events straight to ImageBox.
 */
using TomShane.Neoforce.Controls;

namespace Hideout
{
	class HButton : ImageBox
	{
		public HButton(Manager guiManager)
			: base(guiManager)
		{
		}

		protected override void OnMouseOver(MouseEventArgs e)
		{
			base.OnMouseOver(e);
		}
	}
}
