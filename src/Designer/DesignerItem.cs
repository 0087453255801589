using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace 上位机控制程序1.Designer
{
    /// <summary>
    /// An item on a DesignerCanvas. Its Content is a Racks or a DeviceItem; a MoveThumb behind the
    /// content drags the item (and the other selected items) and drops a device into a rack.
    /// </summary>
    public class DesignerItem : ContentControl, ISelectable, IGroupable
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(DesignerItem), new PropertyMetadata(false));

        private Guid id = Guid.NewGuid();

        public DesignerItem()
        {
            Template = CreateTemplate();
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public Guid ID
        {
            get { return id; }
        }

        /// <summary>
        /// The rack this item was dropped into, Guid.Empty when it stands alone.
        /// </summary>
        public Guid ParentID { get; set; }

        public bool IsGroup { get; set; }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            DesignerCanvas designer = VisualTreeHelper.GetParent(this) as DesignerCanvas;
            if (designer == null)
            {
                return;
            }
            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.None)
            {
                if (IsSelected)
                {
                    designer.SelectionService.RemoveFromSelection(this);
                }
                else
                {
                    designer.SelectionService.AddToSelection(this);
                }
            }
            else if (!IsSelected)
            {
                designer.SelectionService.SelectItem(this);
            }
            Focus();
        }

        /// <summary>
        /// Grid of a MoveThumb (transparent, it takes the drags), the content on top of it (not hit
        /// by the mouse) and a border shown while the item is selected.
        /// </summary>
        private static ControlTemplate CreateTemplate()
        {
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));

            FrameworkElementFactory thumb = new FrameworkElementFactory(typeof(MoveThumb));
            thumb.SetBinding(FrameworkElement.DataContextProperty, new System.Windows.Data.Binding() { RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent });
            thumb.SetValue(Control.TemplateProperty, CreateThumbTemplate());
            thumb.SetValue(FrameworkElement.CursorProperty, Cursors.SizeAll);
            grid.AppendChild(thumb);

            FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetValue(UIElement.IsHitTestVisibleProperty, false);
            grid.AppendChild(presenter);

            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.SetValue(Border.BorderBrushProperty, Brushes.DodgerBlue);
            border.SetValue(UIElement.IsHitTestVisibleProperty, false);
            border.SetBinding(UIElement.VisibilityProperty, new System.Windows.Data.Binding("IsSelected")
            {
                RelativeSource = System.Windows.Data.RelativeSource.TemplatedParent,
                Converter = new BooleanToVisibilityConverter()
            });
            grid.AppendChild(border);

            ControlTemplate template = new ControlTemplate(typeof(DesignerItem));
            template.VisualTree = grid;
            return template;
        }

        private static ControlTemplate CreateThumbTemplate()
        {
            FrameworkElementFactory rect = new FrameworkElementFactory(typeof(System.Windows.Shapes.Rectangle));
            rect.SetValue(System.Windows.Shapes.Shape.FillProperty, Brushes.Transparent);
            ControlTemplate template = new ControlTemplate(typeof(MoveThumb));
            template.VisualTree = rect;
            return template;
        }
    }
}
