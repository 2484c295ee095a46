// Stand-in for Microsoft Small Basic's runtime library (SmallBasicLibrary.dll): the graphics window and its shapes, on Windows Forms.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
    // A real window on a UI thread of its own; the program's thread hands it each change.
    public static class GraphicsWindow
    {
        static Form window;
        internal static Thread Thread;

        public static event SmallBasicCallback KeyDown;
        public static event SmallBasicCallback KeyUp;

        public static Primitive LastKey { get; private set; }

        /// <summary>
        /// Title can only be set here, while Small Basic's GraphicsWindow.Title can also be read.
        /// </summary>
        public static Primitive Title { set => Ui(() => Window.Text = value.ToString()); }

        public static Primitive Width
        {
            get => Ui(() => Window.ClientSize.Width);
            set => Ui(() => Window.ClientSize = new Size((int)value.Number, Window.ClientSize.Height));
        }

        public static Primitive Height
        {
            get => Ui(() => Window.ClientSize.Height);
            set => Ui(() => Window.ClientSize = new Size(Window.ClientSize.Width, (int)value.Number));
        }

        internal static Form Window
        {
            get
            {
                lock (typeof(GraphicsWindow))
                    if (window == null) Open();
                return window;
            }
        }

        static void Open()
        {
            var shown = new ManualResetEvent(false);
            Thread = new Thread(() =>
            {
                var form = new Form();
                form.KeyDown += (sender, e) => Raise(e, KeyDown);
                form.KeyUp += (sender, e) => Raise(e, KeyUp);
                form.Shown += (sender, e) => shown.Set();
                form.FormClosed += (sender, e) => Environment.Exit(0);
                window = form;
                Application.Run(form);
            });
            Thread.IsBackground = true;
            Thread.SetApartmentState(ApartmentState.STA);
            Thread.Start();
            shown.WaitOne();
        }

        static void Raise(KeyEventArgs e, SmallBasicCallback handler)
        {
            LastKey = e.KeyCode.ToString();
            handler?.Invoke();
        }

        internal static T Ui<T>(Func<T> change) => (T)Window.Invoke(change);

        internal static void Ui(Action change) => Window.Invoke(change);

        public static void DrawResizedImage(Primitive imageName, Primitive x, Primitive y, Primitive width, Primitive height)
        {
            Image image = Shapes.Load(imageName);
            if (image == null) return;
            Ui(() =>
            {
                if (Window.BackgroundImage == null)
                    Window.BackgroundImage = new Bitmap(Window.ClientSize.Width, Window.ClientSize.Height);
                using (Graphics graphics = Graphics.FromImage(Window.BackgroundImage))
                    graphics.DrawImage(image, (float)x.Number, (float)y.Number, (float)width.Number, (float)height.Number);
                Window.Invalidate();
            });
        }

        // A modal message box: the program's thread waits until it is dismissed.
        public static void ShowMessage(Primitive text, Primitive title) => Ui(() =>
        {
            var box = new Form { Text = title.ToString(), ClientSize = new Size(320, 100), StartPosition = FormStartPosition.CenterParent };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            box.Controls.Add(new Label { Text = text.ToString(), Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            box.Controls.Add(ok);
            box.AcceptButton = ok;
            box.ShowDialog(Window);
        });
    }

    // Each shape is a control in the window, found by the name it was given.
    public static class Shapes
    {
        public static Primitive AddText(Primitive text) =>
            Add("Text", () => new Label { Text = text.ToString(), AutoSize = true, BackColor = Color.Transparent });

        // An image whose file can't be read (the game names Windows paths) is a blank placeholder box, its file's name in it.
        public static Primitive AddImage(Primitive imageName) => Add("Image", () =>
        {
            Image image = Load(imageName);
            if (image != null) return new PictureBox { Image = image, Size = image.Size };
            string name = imageName.ToString();
            return new Label { Text = name.Substring(name.LastIndexOfAny(new[] { '\\', '/' }) + 1), Size = new Size(60, 60), BorderStyle = BorderStyle.FixedSingle, BackColor = Color.White };
        });

        public static void Move(Primitive shapeName, Primitive x, Primitive y) =>
            GraphicsWindow.Ui(() => Shape(shapeName).Location = new Point((int)x.Number, (int)y.Number));

        public static Primitive GetLeft(Primitive shapeName) => GraphicsWindow.Ui(() => Shape(shapeName).Left);

        public static Primitive GetTop(Primitive shapeName) => GraphicsWindow.Ui(() => Shape(shapeName).Top);

        public static void SetText(Primitive shapeName, Primitive text) => GraphicsWindow.Ui(() => Shape(shapeName).Text = text.ToString());

        /// <summary>
        /// Only an existing local file loads here, but Small Basic also accepts a URL as the image
        /// name.
        /// </summary>
        internal static Image Load(Primitive imageName) => File.Exists(imageName.ToString()) ? Image.FromFile(imageName.ToString()) : null;

        static Control Shape(Primitive shapeName) => GraphicsWindow.Window.Controls[shapeName.ToString()];

        static Primitive Add(string kind, Func<Control> create) => GraphicsWindow.Ui(() =>
        {
            Control shape = create();
            shape.Name = kind + (GraphicsWindow.Window.Controls.Cast<Control>().Count(other => other.Name.StartsWith(kind)) + 1);
            GraphicsWindow.Window.Controls.Add(shape);
            shape.BringToFront();
            return shape.Name;
        });
    }
}
