// Stand-in for the ComponentOne navigation bar (C1.Win.C1Command), which no registry serves: a
// small working control with the members Form_Dallefen's designer code and handlers use. One
// button a panel, with the panel's text and image; a click shows that panel alone, sets
// SelectedButton and raises SelectedPanelChanged.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Command
{
    public enum VisualStyle
    {
        Office2007Blue
    }

    public class UIStrings
    {
        public string[] Content { get; set; }
    }

    public class C1NavBarButton
    {
        internal readonly Button Control = new Button();
        private readonly C1NavBarPanel panel;

        internal C1NavBarButton(C1NavBarPanel panel)
        {
            this.panel = panel;
            Control.Dock = DockStyle.Bottom;
            Control.Height = 30;
            Control.TextAlign = ContentAlignment.MiddleLeft;
            Control.ImageAlign = ContentAlignment.MiddleLeft;
            Control.TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public int ID { get { return panel.ID; } }
        public string Text { get { return Control.Text; } set { Control.Text = value; } }
        public Image Image { get { return Control.Image; } set { Control.Image = value; } }
        public Image SmallImage { get; set; }
        public Color ImageTransparentColor { get; set; }
    }

    public class C1NavBarPanel : Panel
    {
        public C1NavBarPanel()
        {
            Button = new C1NavBarButton(this);
            SetStyle(ControlStyles.Selectable, true);
        }

        public C1NavBarButton Button { get; private set; }
        public int ID { get; set; }
    }

    public class C1NavBar : Panel, ISupportInitialize
    {
        private C1NavBarPanel selectedPanel;

        public event EventHandler SelectedPanelChanged;

        /// <summary>
        /// StackButtonCount, VisualStyle and VisualStyleBase are only stored here, and every button
        /// is always shown plain; C1NavBar limits its stack to that count and applies the style.
        /// </summary>
        public int StackButtonCount { get; set; }
        public UIStrings UIStrings { get; } = new UIStrings();
        public VisualStyle VisualStyle { get; set; }
        public VisualStyle VisualStyleBase { get; set; }

        public C1NavBarButton SelectedButton
        {
            get { return selectedPanel == null ? null : selectedPanel.Button; }
        }

        public C1NavBarPanel SelectedPanel
        {
            get { return selectedPanel; }
            set
            {
                foreach (Control control in Controls)
                {
                    if (control is C1NavBarPanel)
                    {
                        control.Visible = control == value;
                    }
                }
                selectedPanel = value;
                value.Focus();
                SelectedPanelChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            C1NavBarPanel panel = e.Control as C1NavBarPanel;
            if (panel == null)
            {
                return;
            }
            panel.Dock = DockStyle.Fill;
            panel.Button.Control.Click += delegate { SelectedPanel = panel; };
            Controls.Add(panel.Button.Control);
            panel.Button.Control.BringToFront();
            panel.BringToFront();
            if (selectedPanel == null)
            {
                selectedPanel = panel;
            }
            else
            {
                panel.Visible = false;
            }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
