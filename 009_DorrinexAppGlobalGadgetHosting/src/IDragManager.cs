/*
 * Contract for dragging layout items: the dragged item, cursor feedback, and adding items.
 */
using DevExpress.XtraLayout;
using System.Windows.Forms;


namespace Dorrinex.App.Global.GadgetHosting
{
	public interface IDragManager
	{
		LayoutControlItem DragItem { get; set; }

		void SetDragCursor(DragDropEffects effect);


		void AddItem(LayoutControlItem item);
	}
}
