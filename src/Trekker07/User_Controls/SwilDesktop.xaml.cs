using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System;
using System.Windows.Input;
using System.Xml;
using System.IO;
using SwilControlsWPF;

namespace Trekker07.User_Controls
{
    /// <summary>
    /// Interaction logic for SwilDesktop.xaml
    /// </summary>
    /// 

    public partial class SwilDesktop : UserControl
    {

        Button btnHoverTemplate;
        public Button WPFButton;
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);
        public SwilDesktop()
        {
            InitializeComponent();
            // A transparent brush, unlike a null background, is hit-testable, so clicks on empty
            // areas between tiles still raise MouseDown.
            this.Background = Brushes.Transparent;

            //Template for hover start
            var stringReader = new StringReader("<Button IsDefault=\"False\" BorderBrush=\"#FF707070\" BorderThickness=\"1,1,1,1\" Background=\"#00000000\" FontFamily=\"Shruti\" FontStretch=\"ExtraExpanded\" FontStyle=\"Italic\" FontWeight=\"ExtraBold\" IsTabStop=\"False\" Name=\"btn2\" Width=\"75\" Height=\"80\" Margin=\"230,135,0,0\" HorizontalAlignment=\"Left\" VerticalAlignment=\"Top\" ForceCursor=\"False\" IsManipulationEnabled=\"False\" Panel.ZIndex=\"3\" xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">Button</Button>");
            var xmlReader = XmlReader.Create(stringReader);
            // Only the Template of this parsed button is used, and only as the hover look applied
            // in WPFButton_MouseEnter.
            btnHoverTemplate = (Button)XamlReader.Load(xmlReader);
            //Template for hover end
            grid.Children.Remove(btnHoverTemplate);



            // A click anywhere on the panel, tiles included, hides the main form's side panels.
            this.MouseDown += new MouseButtonEventHandler(SwilDesktop_MouseDown);

        }

        private void SwilDesktop_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Each named panel must exist on the main form, because a missing key makes the
            // indexer return null.
            SystemClass.General.gblMainForm.Controls["pnlMainList"].Visible = false;
            SystemClass.General.gblMainForm.Controls["pnlLoginUserDtl"].Visible = false;
            SystemClass.General.gblMainForm.Controls["pnlHelp"].Visible = false;
        }

        /// <summary>
        /// Row and Col both zero or below means pick the next free cell; either above zero means
        /// use them as given.
        /// </summary>
        public Button CreateButton(string Text, System.Drawing.Bitmap Image, int Row, int Col)
        {
            // Automatic placement always starts scanning at cell (0,0).
            int GridRow = 0, GridColumn = 0;

            //Creating Button Structure 
            //Button
            //|-> Grid
            //    |-> grid.RowDefinition (4)
            //        |-> Row0 (10 pixels)
            //        |-> Row1 (30 pixels)
            //        |-> Row2 (4 pixels)
            //        |-> Row3 (45 pixels)
            //    |-> Image@gridRow1
            //    |-> Text@gridRow3

            Button btnDeck = new Button()
            {
                Width = 75,
                Height = 84,
                Background = Brushes.Transparent,
                IsTabStop = false,
                BorderThickness = new Thickness(0),
                BorderBrush = Brushes.Transparent,
                Template = (ControlTemplate)FindResource("NullBorder"),
            };

            //Declaring parent grid insider the button
            Grid buttonMainGrid = new Grid();
            RowDefinition rowUpdate = new RowDefinition();
            rowUpdate.Height = new GridLength(10, GridUnitType.Pixel);
            buttonMainGrid.RowDefinitions.Add(rowUpdate);

            rowUpdate = new RowDefinition();//Center Row for Image
            rowUpdate.Height = new GridLength(30, GridUnitType.Pixel);
            buttonMainGrid.RowDefinitions.Add(rowUpdate);

            rowUpdate = new RowDefinition();
            rowUpdate.Height = new GridLength(4, GridUnitType.Pixel);
            buttonMainGrid.RowDefinitions.Add(rowUpdate);

            rowUpdate = new RowDefinition();//Bottom Row for Text
            rowUpdate.Height = new GridLength(45, GridUnitType.Pixel);
            buttonMainGrid.RowDefinitions.Add(rowUpdate);


            //Image Content @ Row1
            System.Windows.Controls.Image btnImage = new System.Windows.Controls.Image();
            // The bitmap is converted to a WPF source at its own pixel width and height; the GDI
            // bitmap made for the conversion is deleted after it.
            IntPtr hBitmap = Image.GetHbitmap();
            BitmapSource bitmapSource;
            try
            {
                bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                       System.IntPtr.Zero, Int32Rect.Empty,
                       BitmapSizeOptions.FromWidthAndHeight(Image.Width, Image.Height));
            }
            finally
            {
                DeleteObject(hBitmap);
            }
            btnImage.Source = bitmapSource;
            btnImage.VerticalAlignment = VerticalAlignment.Top;
            Grid.SetRow(btnImage, 1);

            //Text Content @ Row3
            SwilTextBlock btnText = new SwilTextBlock(Text,true);
            btnText.Foreground = Brushes.Black;
            btnText.FontSize = 13;
            Grid.SetRow(btnText, 3);

            //Adding Children to Grid
            buttonMainGrid.Children.Add(btnImage);
            buttonMainGrid.Children.Add(btnText);
            btnDeck.Content = buttonMainGrid;

            btnDeck.VerticalContentAlignment = VerticalAlignment.Bottom;
            //Placing the Button at Correct Row,Col Position
            ButtonPosition(btnDeck, Row, Col, ref GridRow, ref GridColumn);

            //Dragging Button
            btnDeck.PreviewMouseMove += new MouseEventHandler(WPFButton_PreviewMouseMove);

            //To Overwrite Trekker Button Hover Effect
            btnDeck.MouseEnter += new MouseEventHandler(WPFButton_MouseEnter);
            btnDeck.MouseLeave += new MouseEventHandler(WPFButton_MouseLeave);
            return btnDeck;
        }

        /// <summary>
        /// Free cells are searched column by column: down the rows of one column, then row 0 of the
        /// next. For example, with 3 rows and (0,0), (1,0) and (2,0) taken, the tile goes to (0,1).
        /// </summary>
        private void ButtonPosition(Button btnDeck, int row, int column, ref int GridRow, ref int GridColumn)
        {
            int refrow = GridRow;
            int refcol = GridColumn;

            if (row <= 0 && column <= 0) // Whether defualt row & cols are not preset from Designed Config.
            {
                Button refButton;
                //Finding Element at start position
                try
                {
                    // First throws InvalidOperationException when no child matches, and the catch
                    // turns that into "cell is empty". The cast assumes any child found there is a
                    // Button.
                    refButton = (Button)grid.Children.Cast<UIElement>().First(
                        x => Grid.GetRow(x) == refrow && Grid.GetColumn(x) == refcol);
                }
                //Excepetion to Get Null
                catch (InvalidOperationException) { refButton = null; }

                if (refButton == null)
                {
                    btnDeck.SetValue(Grid.RowProperty, refrow);
                    btnDeck.SetValue(Grid.ColumnProperty, refcol);
                    grid.Children.Add(btnDeck);
                }
                else
                {
                    //Finding Element at start position
                    try
                    {
                        refButton = (Button)grid.Children.Cast<UIElement>().First(
                        x => Grid.GetRow(x) == refrow && Grid.GetColumn(x) == refcol);
                    }
                    //Exception to get null
                    catch (InvalidOperationException) { refButton = null; }

                    while (refButton != null) // Element exist
                    {
                        // With no RowDefinitions, Count - 1 is -1 and the grid has one implicit
                        // row, so the scan moves straight along row 0.
                        if (refrow < grid.RowDefinitions.Count - 1)
                        {
                            refrow++;
                        }
                        else
                        {
                            refrow = 0;
                            refcol++;
                        }
                        //Finding Element at new position.
                        try
                        {
                            refButton = (Button)grid.Children.Cast<UIElement>().First(
                            x => Grid.GetRow(x) == refrow && Grid.GetColumn(x) == refcol);
                        }
                        //Exception to get null
                        catch (InvalidOperationException) { refButton = null; }

                       
                        if (refButton == null)
                        {
                            btnDeck.SetValue(Grid.RowProperty, refrow);
                            btnDeck.SetValue(Grid.ColumnProperty, refcol);
                            grid.Children.Add(btnDeck);
                            break;
                        }
                    }
                }
            }
            else if (row > 0 || column > 0) // Row & Cols are preset from Designed Config.
            {
                // A preset cell is used even if another tile already occupies it.
                btnDeck.SetValue(Grid.RowProperty, row);
                btnDeck.SetValue(Grid.ColumnProperty, column);
                grid.Children.Add(btnDeck);

            }
        }
        //To Overwrite Trekker Button Hover Effect
        private void WPFButton_MouseLeave(object sender, MouseEventArgs e)
        {
            //Reassigning initial template to the hover leaved button
            ((Button)sender).Template = (ControlTemplate)FindResource("NullBorder");
        }
        //To Overwrite Trekker Button Hover Effect
        private void WPFButton_MouseEnter(object sender, MouseEventArgs e)
        {
            //Replacing default Trekker button template with our custom template (btnHoverTemplate loaded from markup)
            ((Button)sender).Template = btnHoverTemplate.Template;
        }

        /// <summary>
        /// Method to place the Button on hover position and save
        /// the button layout.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WPFButton_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Condition to check whether left mouse button
            // is pressed over grid or not.
            if (e.LeftButton == MouseButtonState.Pressed)
            {

                // Mouse Position on Grid
                Point mousePos = e.GetPosition(grid);

                // Reference Button with initial X and Y Values.
                Point refButtonPoint = new Point(0, 0);


                // Finding Row of mouse point over grid.
                int row = 0;
                // Rows are found by summing actual heights. With heights 90 and 90 and a mouse Y
                // of 120, the loop stops at row 1. Past the last row, row stays at the last row.
                while (row < grid.RowDefinitions.Count - 1)
                {
                    refButtonPoint.Y += grid.RowDefinitions[row].ActualHeight;
                    if (refButtonPoint.Y > mousePos.Y)
                    {
                        break;
                    }
                    row++;
                }

                // Finding Column of mouse point over grid.
                int col = 0;
                // Columns follow the same rule as rows, using actual widths against the mouse X.
                while (col < grid.ColumnDefinitions.Count - 1)
                {
                    refButtonPoint.X += grid.ColumnDefinitions[col].ActualWidth;
                    if (refButtonPoint.X > mousePos.X)
                    {
                        break;
                    }
                    col++;
                }

                //Finding Element at mouse position
                try
                {
                    // The result is not used; only whether a match exists matters. The dragged
                    // tile's own cell counts as occupied, so only a move into an empty cell
                    // relocates it.
                    grid.Children.Cast<UIElement>().First(
                        x => Grid.GetRow(x) == row && Grid.GetColumn(x) == col);
                }
                //No element at mouse position
                catch (InvalidOperationException)
                {
                    ((Button)sender).SetValue(Grid.RowProperty, row);
                    ((Button)sender).SetValue(Grid.ColumnProperty, col);

                    //Saving button layout.
                    SystemClass.General.gblMainForm.GetType().GetMethod("SetDesktopButtonLayout").Invoke(SystemClass.General.gblMainForm, null);

                }
            }
        }

    }
}
