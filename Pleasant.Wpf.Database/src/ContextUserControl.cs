/*
 * A user control that holds a data context and disposes it when its window closes. Once loaded, it
 * finds its window and subscribes to Closed; the handler unsubscribes and disposes the context.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using MelveTec;

namespace Pleasant.Wpf.Database
{
  public class ContextUserControl : UserControl, INotifyPropertyChanged
  {
    /// <summary>
    /// Property name passed to NotifyPropertyChanged when ModelDataContext is set; changing this
    /// field changes the name that listeners receive.
    /// </summary>
    public string ModelDataContextProperty = "ModelDataContext";

    private DataContextBase _ModelDataContext;
    public DataContextBase ModelDataContext
    {
      get { return _ModelDataContext; }
      set
      {
        _ModelDataContext = value;
        NotifyPropertyChanged(ModelDataContextProperty);
      }
    }

    public ContextUserControl()
    {
      // The window is looked up on Loaded because GetWindow finds no window before the control is
      // in a window's tree.
      this.Loaded += ContextUserControl_Loaded;
    }

    public ContextUserControl(DataContextBase modelDataContext)
      : this()
    {
      this.ModelDataContext = modelDataContext;
    }

    private void ContextUserControl_Loaded(object sender, RoutedEventArgs e)
    {
      var parent = Window.GetWindow(this);
      if (parent != null)
      {
        parent.Closed += ParentWindow_Closed;
      }
    }

    void ParentWindow_Closed(object sender, EventArgs e)
    {
      ((Window)sender).Closed -= ParentWindow_Closed;

      // The context must be a DataRepository at close time, or this cast throws
      // InvalidCastException.
      if (ModelDataContext != null)
        ((DataRepository)ModelDataContext).Dispose();
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;
    protected void NotifyPropertyChanged(string propertyName)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion

  }
}
