/*
 * Shows a DataContextBase model in a window as its DataContext and adds a refresh button to the
 * template's action row. The model's messages appear as message boxes, and the window closes when
 * the model reports IsContextInvalid. A DataScope built from the model is open around Show and
 * ShowDialog, and another is held from activation until deactivation or close. On close the window
 * detaches its handlers from the model, and it disposes the model only when it owns it.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Controls;
using Pleasant.Wpf.Components.QuickPanel;
using MelveTec;

using System.Linq;
using Pleasant.Extensions;
using Pleasant.Wpf.Components;
using Common.Logging;
using Pleasant.Core;
using Pleasant.Special;

namespace Pleasant.Wpf.Database
{
    /// <summary>
    /// Provides a simple WPF window implementation containing a <see cref="DataContextBase" />.
    /// </summary>
    /// <typeparam name="TModel">The <see cref="DataContextBase" /> implementation.</typeparam>
    public class ContextWindow<TModel> : PleasantWindow where TModel : DataContextBase
    {
        /// <summary>
        /// Defaults to true, so the refresh button shows unless this is turned off; OnApplyTemplate
        /// binds the button's Visibility to it through BoolToCollapsedVisibleConverter.
        /// </summary>
        public static readonly DependencyProperty ShowRefreshButtonProperty = DependencyProperty.Register( "ShowRefreshButton", typeof( bool ), typeof( ContextWindow<TModel> ), new PropertyMetadata( true ) );
        /// <summary>
        /// Bound to the refresh button's Content, so any object can replace the default "Refresh"
        /// text.
        /// </summary>
        public static readonly DependencyProperty RefreshContentProperty = DependencyProperty.Register( "RefreshContent", typeof( object ), typeof( ContextWindow<TModel> ), new PropertyMetadata( "Refresh" ) );
        /// <summary>
        /// True when the window owns the model and disposes it in OnClosed; the one-argument
        /// constructor sets true.
        /// </summary>
        private bool _DisposeOfDataContextOnClose;
        /// <summary>
        /// Created in OnActivated; OnDeactivated and OnClosed dispose it and set it back to null.
        /// </summary>
        protected DataScope _ScopeSetThroughActivation = null;

        /// <summary>
        /// Leaves ModelDataContext null and the ownership flag false.
        /// </summary>
        public ContextWindow() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextWindow&lt;TModel&gt;" /> class.
        /// </summary>
        /// <param name="modelDataContext">The <see cref="DataContextBase" /> implementation that 
        /// will be set as the <see cref="FrameworkElement.DataContext" /> for the newly generated
        /// window.</param>
        /// <param name="disposeOfDataContextOnClose">if set to <c>true</c> [dispose of data context on close].</param>
        public ContextWindow( TModel modelDataContext, bool disposeOfDataContextOnClose ) : this()
        {
            _DisposeOfDataContextOnClose = disposeOfDataContextOnClose;
            ModelDataContext = modelDataContext;
            // OnClosed removes both handlers, so after closing the model holds no reference to the
            // window through them.
            modelDataContext.PropertyChanged += new PropertyChangedEventHandler(ModelDataContext_PropertyChanged);
			modelDataContext.NewMessage += this.ModelDataContext_NewMessage;
            // The window's DataContext and ModelDataContext are the same instance, so template
            // bindings resolve against the model.
            DataContext = ModelDataContext;
        }

		/// <summary>
		/// Passing this as owner makes the message box modal to this window.
		/// </summary>
		private void ModelDataContext_NewMessage( object sender, NewMessageEventArgs e ) {
                MessageBox.Show( this, e.Message, e.Caption );
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextWindow&lt;TModel&gt;" /> class.
        /// </summary>
        /// <param name="modelDataContext">The <see cref="DataContextBase" /> implementation that 
        /// will be set as the <see cref="FrameworkElement.DataContext" /> for the newly generated
        /// window.</param>
        public ContextWindow( TModel modelDataContext )
            : this( modelDataContext, true )
        {
        }

        public bool ShowRefreshButton {
            get { return (bool)GetValue( ShowRefreshButtonProperty ); }
            set { SetValue( ShowRefreshButtonProperty, value ); }
        }

        public object RefreshContent {
            get { return (object)GetValue( RefreshContentProperty ); }
            set { SetValue( RefreshContentProperty, value ); }
        }

        /// <summary>
        /// Adds a refresh button to the
        /// <see cref="QuickPanelActionRow" /> named PART_ActionRow.</summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            // add refresh button
            Button refreshButton = new Button();

            // Source is set to the window because the button inherits the model as its
            // DataContext, so without it the path would resolve against the model.
            Binding refreshContentBinding = new Binding( "RefreshContent" );
            refreshContentBinding.Source = this;
            refreshButton.SetBinding( Button.ContentProperty, refreshContentBinding );

            refreshButton.Click += RefreshButton_Click;
            Binding refreshButtonVisibilityBinding = new Binding( "ShowRefreshButton" );
            refreshButtonVisibilityBinding.Converter = new BoolToCollapsedVisibleConverter();
            refreshButtonVisibilityBinding.Source = this;
            refreshButton.SetBinding( Button.VisibilityProperty, refreshButtonVisibilityBinding );

            // The template must provide a QuickPanelActionRow named PART_ActionRow; each call adds
            // one more button to it.
            QuickPanelActionRow actionRow = (QuickPanelActionRow)( GetTemplateChild( "PART_ActionRow" ) );
            actionRow.Elements.Add( refreshButton );
        }

        private void RefreshButton_Click( object sender, RoutedEventArgs e )
        {
            Refresh();
        }

        /// <summary>
        /// An invalidated session is checked first: No returns at once, and Yes refreshes and then
        /// goes on to the modified check below.
        /// </summary>
        protected virtual void Refresh()
        {
            if( ModelDataContext.SessionInvalidated){
                if ( MessageBox.Show( "Due to a previous error, the data in this window cannot be saved.  Discard changes and refresh?", "Discard Changes and Refresh?", MessageBoxButton.YesNo ) == MessageBoxResult.Yes ) {
                    ModelDataContext.Refresh();
                }
                else {
                    return;
                }
            }
            // Yes with CanSave saves, flushes and refreshes. Yes without it lists the validation
            // errors and refreshes nothing. No refreshes and discards the changes. Any other
            // answer leaves everything as it is. An unmodified or invalid context is refreshed
            // without asking.
            if ( !ModelDataContext.IsContextInvalid && ModelDataContext.IsModified ) {
                switch ( MessageBox.Show( "Refreshing discards unsaved changes.  Save your current changes?", "Save Changes?", MessageBoxButton.YesNoCancel ) ) {
                    case MessageBoxResult.Yes: {
						if (ModelDataContext.CanSave) {
				                    ModelDataContext.SaveAndFlush();
				                    ModelDataContext.Refresh();
							return;
						} else {
							MessageBox.Show( "Your data can't be saved for the following reasons:\n" + string.Join( "\n", ModelDataContext.ValidationErrors.ToArray() ) );
						}
						}
						break;
                    case MessageBoxResult.No:
                        ModelDataContext.Refresh();
                        break;
                    default:
                        break;
                }
            }
            else {
                ModelDataContext.Refresh();
            }
        }

        /// <summary>
        /// Only a change to IsContextInvalid that leaves it true closes the window; a change to
        /// false is ignored.
        /// </summary>
        private void ModelDataContext_PropertyChanged( object sender, PropertyChangedEventArgs e )
        {
            if( e.PropertyName == "IsContextInvalid" ) {
                if ( ModelDataContext.IsContextInvalid ) {
                    InfoDialog.DisplayMessage( "Context invalid. Window will close now." );
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Gets the model data context.
        /// </summary>
        public TModel ModelDataContext { get; private set; }

        /// <summary>
        /// The base handler runs first, then the activation scope is released, the handlers are
        /// detached, and the model is disposed last, only if the window owns it.
        /// </summary>
        protected override void OnClosed( EventArgs e ) {
            ILog log = LogManager.GetCurrentClassLogger();
            log.Trace( Title + "'s Closed event");
            base.OnClosed(e);
            if ( _ScopeSetThroughActivation != null ) {
                _ScopeSetThroughActivation.Dispose();
                _ScopeSetThroughActivation = null;
            }
            if ( ModelDataContext != null ) {
                ModelDataContext.PropertyChanged -= new PropertyChangedEventHandler( ModelDataContext_PropertyChanged );
                ModelDataContext.NewMessage -= this.ModelDataContext_NewMessage;
            }
            if ( _DisposeOfDataContextOnClose && ModelDataContext  != null) {
                ModelDataContext.Dispose();
            }
        }

        protected override void OnActivated( EventArgs e ) {
            ILog log = LogManager.GetCurrentClassLogger();
            log.Trace( ( Title ?? GetType().FullName )  + "'s Activated event" );
            base.OnActivated( e );

            // The scope is built over the existing model and stays open until OnDeactivated or
            // OnClosed disposes it.
            _ScopeSetThroughActivation = new DataScope( RepoSource.Existing( ModelDataContext ), true );
        }

        /// <summary>
        /// Declared with the same signature as Window.Show, so the scope is opened only when the
        /// call goes through a ContextWindow reference.
        /// </summary>
        public void Show() {
            ILog log = LogManager.GetCurrentClassLogger();
            log.Trace( ( Title ?? GetType().FullName )  + "'s Show event" );
            // base.Show returns at once, so this scope covers only the opening of the window.
            using ( new DataScope( RepoSource.Existing( ModelDataContext ) ) ) {
                base.Show();
                
            }
        }

        public bool? ShowDialog() {
            ILog log = LogManager.GetCurrentClassLogger();
            log.Trace( ( Title ?? GetType().FullName )  + "'s ShowDialog event" );
            using ( new DataScope( RepoSource.Existing( ModelDataContext ) ) ) {
                // ShowDialog blocks until the window closes, so here the scope spans the whole
                // modal session.
                return base.ShowDialog();
                
            }
        }

        protected override void OnDeactivated(EventArgs e) {
            // The logging, the base call and the scope disposal all run inside the delegate handed
            // to PumpedEvent.Execute rather than directly in this method.
            PumpedEvent.Execute ( delegate {
                ILog log = LogManager.GetCurrentClassLogger();
                log.Trace( ( Title ?? GetType().FullName ) + "'s Deactivated event" );
                base.OnDeactivated( e );
                if ( _ScopeSetThroughActivation != null ) {
                    _ScopeSetThroughActivation.Dispose();
                    _ScopeSetThroughActivation = null;
                }
            } );
        }
    }
}
