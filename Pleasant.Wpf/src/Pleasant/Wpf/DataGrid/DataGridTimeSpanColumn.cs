/*
 * Provides a grid column for TimeSpan values: cells show a TimeSpanText and switch to a
 * TimeSpanTextBox while editing. The editor pushes each valid text change to the source as it is
 * typed and records the last value that passed validation. If the text is invalid at commit, that
 * recorded value is restored and written back, so a commit never stores invalid input.
 */
using Pleasant.Wpf.Components;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Pleasant.Wpf.DataGrid
{
	public class DataGridTimeSpanColumn : DataGridOnInputColumn
	{
		/// <summary>
		/// Sets the format string on every binding assigned to the column before the base class
		/// handles the change.
		/// </summary>
		protected override void OnBindingChanged(System.Windows.Data.BindingBase oldBinding, System.Windows.Data.BindingBase newBinding)
		{
			newBinding.StringFormat = "C";
			base.OnBindingChanged(oldBinding, newBinding);
		}

		private static Style _defaultElementStyle;
		/// <summary>
		/// Built on first use and then shared by every instance of the column; sealing makes the
		/// shared style read-only.
		/// </summary>
		public static Style DefaultElementStyle
		{
			get
			{
				if (_defaultElementStyle == null)
				{
					var style = new Style(typeof(TimeSpanText));
					style.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(2, 0, 2, 0)));
					style.Seal();
					_defaultElementStyle = style;
				}
				return _defaultElementStyle;
			}
		}

		private static Style _defaultEditingElementStyle;
		/// <summary>
		/// Removes the border and padding so the editor fits inside the cell; built once and shared
		/// like the display style.
		/// </summary>
		public static Style DefaultEditingElementStyle
		{
			get
			{
				if (_defaultEditingElementStyle == null)
				{
					var style = new Style(typeof(TimeSpanTextBox));
					style.Setters.Add(new Setter(TimeSpanTextBox.BorderThicknessProperty, new Thickness(0)));
					style.Setters.Add(new Setter(TimeSpanTextBox.PaddingProperty, new Thickness(0)));
					style.Seal();
					_defaultEditingElementStyle = style;
				}
				return _defaultEditingElementStyle;
			}
		}

		protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
		{
			var element = new TimeSpanText();
			if (ElementStyle == null)
				element.Style = DefaultElementStyle;
			else
				element.Style = ElementStyle;
			var binding = Binding;
			if (binding != null)
				BindingOperations.SetBinding(element, TimeSpanText.DataContextProperty, binding);
			else
				BindingOperations.ClearBinding(element, TimeSpanText.DataContextProperty);
			return element;
		}

		protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
		{
			var element = new TimeSpanTextBox();
			if (EditingElementStyle == null)
				element.Style = DefaultEditingElementStyle;
			else
			{
				// A custom editing style is used as the base of a new style, so the border and
				// padding stay zero while the caller's setters still apply.
				var style = new Style(typeof(TimeSpanTextBox), EditingElementStyle);
				style.Setters.Add(new Setter(TimeSpanTextBox.BorderThicknessProperty, new Thickness(0)));
				style.Setters.Add(new Setter(TimeSpanTextBox.PaddingProperty, new Thickness(0)));
				element.Style = style;
			}
			var binding = Binding;
			if (binding != null)
				BindingOperations.SetBinding(element, TimeSpanTextBox.ValueProperty, binding);
			else
				BindingOperations.ClearBinding(element, TimeSpanTextBox.ValueProperty);
			// A handler is attached for each editing element created, and it writes to this
			// column's single lastValidValue field.
			element.TextChanged += textBox_TextChanged;
			return element;
		}

		/// <summary>
		/// Holds the last value that passed validation in the cell being edited; set when an edit starts.
		/// </summary>
		TimeSpan? lastValidValue;

		/// <summary>
		/// Writes to the source only while the text box has no validation error. The value counts
		/// as valid only if there is still no error after the write, since the update itself can
		/// add one.
		/// </summary>
		private void textBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			BindingExpression expression = null;
			if (Binding != null)
				expression = ((TimeSpanTextBox)sender).GetBindingExpression(TimeSpanTextBox.ValueProperty);
			if (expression != null && !Validation.GetHasError((TimeSpanTextBox)sender))
			{
				expression.UpdateSource();
				if (!Validation.GetHasError((TimeSpanTextBox)sender))
					lastValidValue = ((TimeSpanTextBox)sender).Value;
			}
		}

		protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
		{
			if (editingElement is TimeSpanTextBox textBox)
			{
				textBox.Focus();
				var oldValue = textBox.Value;
				// Resets the fallback so that an invalid commit returns to the value the cell held
				// when the edit began.
				lastValidValue = oldValue;
				if (editingEventArgs is TextCompositionEventArgs textCompositionEventArgs)
				{
					var newText = textCompositionEventArgs.Text;
					textBox.Text = newText;
					textBox.Select(newText.Length, 0);
				}
				else if (!(editingEventArgs is MouseButtonEventArgs mouseButtonEventArgs && PlaceCaretOnTextBox(textBox, Mouse.GetPosition(textBox))))
					textBox.SelectAll();
				return oldValue;
			}
			return null;
		}

		/// <summary>
		/// With snapToText false, a point that is not over a character gives -1; the caret is then
		/// left alone and the caller selects all instead.
		/// </summary>
		private static bool PlaceCaretOnTextBox(TextBox textBox, Point position)
		{
			var charPosition = textBox.GetCharacterIndexFromPoint(position, false);
			if (charPosition >= 0)
			{
				textBox.Select(charPosition, 0);
				return true;
			}
			return false;
		}

		protected override bool CommitCellEdit(FrameworkElement editingElement)
		{
			var textBox = (editingElement as TimeSpanTextBox);
			// With invalid text, the last valid value is put back and pushed to the source. Valid
			// text has already been pushed on each change, so nothing more is needed. The method
			// always returns true.
			if (Validation.GetHasError(textBox))
			{
				textBox.Value = lastValidValue;
				BindingExpression expression = null;
				if (Binding != null)
					expression = textBox.GetBindingExpression(TimeSpanTextBox.ValueProperty);
				if (expression != null)
					expression.UpdateSource();
			}
			return true;
		}
	}
}
