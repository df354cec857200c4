namespace Pleasant.Web.Mvc.ControllerBases
{
	/// <summary>
	/// The drag lifecycle runs from start through dragging to a drop, a dropped state or a cancel.
	/// </summary>
	public enum DragEventType
	{
	
		/// <summary>
		/// A Node is beginning to drag
		/// </summary>
		NodeDragStart,

		/// <summary>
		/// A Node is dragging
		/// </summary>
		NodeDragging,

		/// <summary>
		/// A Node has been dropped into a Container
		/// </summary>
		NodeDrop,

		/// <summary>
		/// A Node has been dropped
		/// </summary>
		NodeDropped,

		/// <summary>
		/// A Node drag has been cancelled
		/// </summary>
		NodeDragCancelled
	}
}
