/*
 * Builds a strip of Neoforce controls along the bottom of the screen that drive a ModelViewer:
 * rotation axes and direction, grid rows and columns, camera distance, model selection and
 * animation playback. Initialize creates every control first and only then positions them, because
 * the layout reads the sizes of controls that must already exist. Each event handler writes
 * straight into a ModelViewer property or calls one of its methods, and the text boxes act only
 * when Enter is released. After a text entry or combo choice, the handlers move focus to the Rows
 * label so that typing leaves the field. The caller shares the viewer and can call
 * PopulateAnimationComboBox and UpdateLoopCheckBox to bring the controls back in line with it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Diagnostics;
using TomShane.Neoforce.Controls;
using Microsoft.Xna.Framework.Input;
using HModelShared;
using EventHandler = TomShane.Neoforce.Controls.EventHandler;
using EventArgs = TomShane.Neoforce.Controls.EventArgs;

namespace Hideout
{
    public class GuiModelViewer : GameComponent
    {
        /// <summary>
        /// Kept only as the owning game; the constructor takes the GUI manager from it.
        /// </summary>
        private Core core;
        private Manager manager;
        /// <summary>
        /// Shared viewer that every handler writes to; the combo boxes are also filled from it.
        /// </summary>
        private ModelViewer modelViewer;

        private Container sidebar;
        private Control viewingControlsPanel;
        private CheckBox rotateXCheckBox;
        private CheckBox rotateYCheckBox;
        private CheckBox rotateZCheckBox;
        private Label numRowsLabel;
        private Label numColsLabel;
        private TextBox numRowsTextBox;
        private TextBox numColsTextBox;
        private CheckBox rotateBackwardsCheckBox;
        private Button resetRotationButton;

        private Label distanceLabel;
        private TextBox distanceTextBox;

        private ComboBox drawTypeComboBox;

        private Control animationControlsPanel;
        private ComboBox animationComboBox;
        private CheckBox pauseCheckBox;
        private CheckBox loopCheckBox;

        /// <summary>
        /// Gap in pixels between neighbouring controls inside a panel.
        /// </summary>
        private int smallSpacingConst = 8;
        /// <summary>
        /// Gap in pixels between the panels and the sidebar edge.
        /// </summary>
        private int largeSpacingConst = 16;


        /// <summary>
        /// Lets outside code reach the animation list, for example to read the selected clip.
        /// </summary>
        public ComboBox AnimationComboBox
        {
            get { return animationComboBox; }
            set { animationComboBox = value; }
        }

        #region Main Methods

        /// <summary>
	    /// Class constructor.
	    /// </summary>
	    public GuiModelViewer(Core core, ModelViewer modelViewer)
            : base(core)
        {
            this.core = core;
            this.manager = core.GuiManager;
            this.modelViewer = modelViewer;
        }

        public override void Initialize()
        {
            // Creation must come before layout, since LayoutControls positions controls from the
            // Height and Width of controls created here.
            InitControls();
            LayoutControls();
            base.Initialize();
        }

        #endregion

        #region Init Methods

        private void InitControls()
        {
            sidebar = new Container(manager);
            // Both panels are parented to the sidebar before it is handed to the manager on the
            // last line of this method.
            sidebar.Init();
            sidebar.Passive = true;

            InitViewingControls();
            InitAnimationControls();

            manager.Add(sidebar);
        }

        private void InitViewingControls()
        {
            #region Viewing Controls
            viewingControlsPanel = new Control(manager);
            viewingControlsPanel.Init();
            viewingControlsPanel.Passive = true;
            viewingControlsPanel.Parent = sidebar;
            viewingControlsPanel.CanFocus = false;
            viewingControlsPanel.Skin = new SkinControl(manager.Skin.Controls["GroupPanel"]);
            
            rotateXCheckBox = new CheckBox(manager);
            rotateXCheckBox.Init();
            rotateXCheckBox.Parent = viewingControlsPanel;
            rotateXCheckBox.Text = "X";
            rotateXCheckBox.CheckedChanged += new EventHandler(rotateXCheckBox_CheckedChanged);
            setDebugFont(rotateXCheckBox);

            rotateYCheckBox = new CheckBox(manager);
            rotateYCheckBox.Init();
            rotateYCheckBox.Parent = viewingControlsPanel;
            rotateYCheckBox.Text = "Y";
            rotateYCheckBox.CheckedChanged += new EventHandler(rotateYCheckBox_CheckedChanged);
            setDebugFont(rotateYCheckBox);

            rotateZCheckBox = new CheckBox(manager);
            rotateZCheckBox.Init();
            rotateZCheckBox.Parent = viewingControlsPanel;
            rotateZCheckBox.Text = "Z";
            rotateZCheckBox.CheckedChanged += new EventHandler(rotateZCheckBox_CheckedChanged);
            setDebugFont(rotateZCheckBox);

            numRowsLabel = new Label(manager);
            numRowsLabel.Init();
            numRowsLabel.Parent = viewingControlsPanel;
            numRowsLabel.Text = "Rows:";
            // This label is made focusable so the handlers can move focus onto it and away from a
            // text box or combo box.
            numRowsLabel.CanFocus = true;
            setDebugFont(numRowsLabel);

            numColsLabel = new Label(manager);
            numColsLabel.Init();
            numColsLabel.Parent = viewingControlsPanel;
            numColsLabel.Text = "Cols:";
            setDebugFont(numColsLabel);

            rotateBackwardsCheckBox = new CheckBox(manager);
            rotateBackwardsCheckBox.Init();
            rotateBackwardsCheckBox.Parent = viewingControlsPanel;
            rotateBackwardsCheckBox.Text = "Backwards";
            rotateBackwardsCheckBox.CheckedChanged += new EventHandler(rotateBackwardsCheckBox_CheckedChanged);
            setDebugFont(rotateBackwardsCheckBox);

            numRowsTextBox = new TextBox(manager);
            numRowsTextBox.Init();
            numRowsTextBox.Parent = viewingControlsPanel;
            // This starting text is shown only; the viewer's NumRows is not set until Enter is
            // pressed.
            numRowsTextBox.Text = "1";
            numRowsTextBox.KeyUp += new KeyEventHandler(numRowsTextBox_KeyUp);
            setDebugFont(numRowsTextBox);

            numColsTextBox = new TextBox(manager);
            numColsTextBox.Init();
            numColsTextBox.Parent = viewingControlsPanel;
            numColsTextBox.Text = "1";
            numColsTextBox.KeyUp += new KeyEventHandler(numColsTextBox_KeyUp);
            setDebugFont(numColsTextBox);

            resetRotationButton = new Button(manager);
            resetRotationButton.Init();
            resetRotationButton.Parent = viewingControlsPanel;
            resetRotationButton.Text = "Reset Rot.";
            resetRotationButton.Click += new EventHandler(resetRotationButton_Click);
            setDebugFont(resetRotationButton);
            
            distanceLabel = new Label(manager);
            distanceLabel.Init();
            distanceLabel.Parent = viewingControlsPanel;
            distanceLabel.Text = "Distance:";
            setDebugFont(distanceLabel);

            distanceTextBox = new TextBox(manager);
            distanceTextBox.Init();
            distanceTextBox.Parent = viewingControlsPanel;
            // Like the rows and columns boxes, this text reaches the viewer only after Enter, so
            // the viewer keeps its own starting distance until then.
            distanceTextBox.Text = "20";
            distanceTextBox.KeyUp += new KeyEventHandler(distanceTextBox_KeyUp);
            setDebugFont(distanceTextBox);

            drawTypeComboBox = new ComboBox(manager);
            drawTypeComboBox.Init();
            drawTypeComboBox.Parent = viewingControlsPanel;
            drawTypeComboBox.ReadOnly = true;
            // Each model path adds one entry, shown as the text after its last backslash; for
            // example "a\\b\\name" becomes "name", and a path with no backslash is shown whole.
            foreach (string path in modelViewer.ModelPaths)
            {
                drawTypeComboBox.Items.Add(path.Substring(path.LastIndexOf('\\') + 1));
            }
            // The first entry is selected before the handler is attached, so this starting choice
            // does not run drawTypeComboBox_ItemIndexChanged.
            drawTypeComboBox.ItemIndex = 0;
            drawTypeComboBox.ItemIndexChanged += new EventHandler(drawTypeComboBox_ItemIndexChanged);
            setDebugFont(drawTypeComboBox);


            #endregion
        }

        private void InitAnimationControls()
        {
            #region Animation Controls
            animationControlsPanel = new Control(manager);
            animationControlsPanel.Init();
            animationControlsPanel.Passive = true;
            animationControlsPanel.Parent = sidebar;
            animationControlsPanel.CanFocus = false;
            animationControlsPanel.Skin = new SkinControl(manager.Skin.Controls["GroupPanel"]);
            setDebugFont(animationControlsPanel);

                // The list starts empty; PopulateAnimationComboBox fills it with clip names when a
                // model is chosen.
                animationComboBox = new ComboBox(manager);
                animationComboBox.Init();
                animationComboBox.Parent = animationControlsPanel;
                animationComboBox.ReadOnly = true;
                // Set while the list is still empty and before the handler is attached, so no
                // animation is started here.
                animationComboBox.ItemIndex = 0;
                animationComboBox.ItemIndexChanged += new EventHandler(animationComboBox_ItemIndexChanged);
                setDebugFont(animationComboBox);

                pauseCheckBox = new CheckBox(manager);
                pauseCheckBox.Init();
                pauseCheckBox.Parent = animationControlsPanel;
                pauseCheckBox.Text = "Pause";
                // Pause and Loop get their starting states before their handlers are attached, so
                // the viewer is not told of them here; UpdateLoopCheckBox later pulls the loop
                // state from the viewer.
                pauseCheckBox.Checked = false;
                pauseCheckBox.CheckedChanged += new EventHandler(pauseCheckBox_CheckedChanged);
                setDebugFont(pauseCheckBox);

                loopCheckBox = new CheckBox(manager);
                loopCheckBox.Init();
                loopCheckBox.Parent = animationControlsPanel;
                loopCheckBox.Text = "Loop";
                loopCheckBox.Checked = true;
                loopCheckBox.CheckedChanged += new EventHandler(loopCheckBox_CheckedChanged);
                setDebugFont(loopCheckBox);
            #endregion
        }
        #endregion

        /// <summary>
        /// Gives the control a new SkinControl built from its current skin, then sets the text font
        /// of skin layer 0 to the manager's "Debug" font.
        /// </summary>
        private void setDebugFont(Control control)
        {
            control.Skin = new SkinControl(control.Skin);
            control.Skin.Layers[0].Text.Font = manager.Skin.Fonts["Debug"];
        }

        /// <summary>
        /// Rebuilds the animation list from the viewer's current model. For an animated model, each
        /// clip whose key is not null is added, the first one is selected and started by name. For
        /// a model that is not animated, the list is left empty and no animation is started.
        /// </summary>
        public void PopulateAnimationComboBox()
        {
            animationComboBox.Items.Clear();
            if (modelViewer.GetCurrentHModel().BolIsAnimated)
            {
                foreach (KeyValuePair<String, AnimationClip> anim in modelViewer.GetCurrentHModel().SkinningData.AnimationClips)
                {
                    if (anim.Key != null)
                        animationComboBox.Items.Add(anim.Key); 
                }
                animationComboBox.ItemIndex = 0;
                modelViewer.StartAnimation(animationComboBox.Items[animationComboBox.ItemIndex].ToString());
            }
        }

        /// <summary>
        /// Copies the viewer's looping state into the Loop box; its CheckedChanged handler then
        /// writes that same value back to the viewer.
        /// </summary>
        public void UpdateLoopCheckBox()
        {
            loopCheckBox.Checked = modelViewer.IsLooping;
        }
            
        private void LayoutControls()
        {
            // The sidebar spans the whole back buffer width and sits on the bottom edge; with a
            // 720-pixel-high buffer and a height of 112, Top is 608.
            sidebar.MaximumWidth = Game.GraphicsDevice.PresentationParameters.BackBufferWidth;
            sidebar.Width = Game.GraphicsDevice.PresentationParameters.BackBufferWidth;
            sidebar.Height = 112;
            sidebar.Top = Game.GraphicsDevice.PresentationParameters.BackBufferHeight - sidebar.Height;
            LayoutViewingControls();
            LayoutAnimationControls();
        }

        /// <summary>
        /// Lays out a fixed grid inside a 370 by 80 panel at (16, 16). The X, Y and Z boxes stack
        /// in a column at left 8, each row placed at the previous Top plus Height plus 8. The
        /// labels start at 8 + 25 + 8 = 41, the text boxes at 41 + 35 + 8 = 84, the reset button at
        /// 84 + 40 + 8 = 132, and the model combo at 132 + 70 + 8 = 210, ending at 360.
        /// </summary>
        private void LayoutViewingControls()
        {
            #region Viewing Controls
            viewingControlsPanel.Left = largeSpacingConst;
            viewingControlsPanel.Width = 370;
            viewingControlsPanel.Height = 80;
            viewingControlsPanel.Top = largeSpacingConst;

            rotateXCheckBox.Top = smallSpacingConst;
            rotateXCheckBox.Left = smallSpacingConst;
            rotateXCheckBox.Width = 25;

            rotateYCheckBox.Top = rotateXCheckBox.Top + rotateXCheckBox.Height + smallSpacingConst;
            rotateYCheckBox.Left = smallSpacingConst;
            rotateYCheckBox.Width = 25;

            rotateZCheckBox.Top = rotateYCheckBox.Top + rotateYCheckBox.Height + smallSpacingConst;
            rotateZCheckBox.Left = smallSpacingConst;
            rotateZCheckBox.Width = 25;

            numRowsLabel.Top = smallSpacingConst;
            numRowsLabel.Left = rotateXCheckBox.Left + rotateXCheckBox.Width + smallSpacingConst;
            numRowsLabel.Width = 35;

            numColsLabel.Top = numRowsLabel.Top + numRowsLabel.Height + smallSpacingConst;
            numColsLabel.Left = rotateXCheckBox.Left + rotateXCheckBox.Width + smallSpacingConst;
            // This label starts at the same Left as the Rows label, and its text box lines up
            // under the Rows text box.
            numColsLabel.Width = 55;

            // Backwards shares the Z row and sits right of the Z box at 8 + 25 + 8 = 41.
            rotateBackwardsCheckBox.Top = rotateZCheckBox.Top;
            rotateBackwardsCheckBox.Left = rotateZCheckBox.Left + rotateZCheckBox.Width + smallSpacingConst;
            rotateBackwardsCheckBox.Width = 80;

            numRowsTextBox.Top = smallSpacingConst;
            numRowsTextBox.Left = numRowsLabel.Left + numRowsLabel.Width + smallSpacingConst;
            numRowsTextBox.Width = 40;

            numColsTextBox.Top = numRowsTextBox.Top + numRowsTextBox.Height + smallSpacingConst;
            numColsTextBox.Left = numRowsTextBox.Left;
            numColsTextBox.Width = 40;

            resetRotationButton.Top = smallSpacingConst;
            resetRotationButton.Left = numRowsTextBox.Left + numRowsTextBox.Width + smallSpacingConst;
            resetRotationButton.Width = 70;

            drawTypeComboBox.Top = smallSpacingConst;
            drawTypeComboBox.Left = resetRotationButton.Left + resetRotationButton.Width + smallSpacingConst;
            drawTypeComboBox.Width = 150;
            // The dropdown shows at most four entries at a time.
            drawTypeComboBox.MaxItems = 4;

            // Distance label and box form a second row under the model combo, starting at its
            // Left.
            distanceLabel.Top = drawTypeComboBox.Top + drawTypeComboBox.Height + smallSpacingConst;
            distanceLabel.Left = drawTypeComboBox.Left;
            distanceLabel.Width = 55;

            distanceTextBox.Top = drawTypeComboBox.Top + drawTypeComboBox.Height + smallSpacingConst;
            distanceTextBox.Left = distanceLabel.Left + distanceLabel.Width + smallSpacingConst;
            distanceTextBox.Width = 40;
            #endregion
        }

        /// <summary>
        /// Places the animation panel to the right of the viewing panel, at 16 + 370 + 16 = 402.
        /// Its width is derived last from the combo box: 8 + 150 + 8 = 166.
        /// </summary>
        private void LayoutAnimationControls()
        {
            #region Animation Controls
            animationControlsPanel.Top = largeSpacingConst;
            animationControlsPanel.Left = viewingControlsPanel.Left + viewingControlsPanel.Width + largeSpacingConst;
            animationControlsPanel.Height = 80;

            animationComboBox.Top = smallSpacingConst;
            animationComboBox.Left = smallSpacingConst;
            animationComboBox.Width = 150;
            animationComboBox.MaxItems = 4;

            pauseCheckBox.Top = animationComboBox.Top + animationComboBox.Height + smallSpacingConst;
            pauseCheckBox.Left = smallSpacingConst;

            loopCheckBox.Top = animationComboBox.Top + animationComboBox.Height + smallSpacingConst;
            // Loop is placed after the Pause box at Pause's default width plus 8, on the same row
            // under the combo.
            loopCheckBox.Left = pauseCheckBox.Width + pauseCheckBox.Left + smallSpacingConst;

            animationControlsPanel.Width = animationComboBox.Left + animationComboBox.Width + smallSpacingConst; 
            #endregion
        }

        #region Control Events
        private void rotateXCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            modelViewer.RotateXOn = rotateXCheckBox.Checked;
        }

        private void rotateYCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            modelViewer.RotateYOn = rotateYCheckBox.Checked;
        }

        private void rotateZCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            modelViewer.RotateZOn = rotateZCheckBox.Checked;
        }

        /// <summary>
        /// The sign of the speed is flipped on every change, whichever way the box goes, so
        /// Backwards matches the viewer only while the two change together; checking and unchecking
        /// the box restores the original sign.
        /// </summary>
        private void rotateBackwardsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            modelViewer.RotateSpeed *= -1;
        }

        /// <summary>
        /// Acts only when Enter is released. Text that does not parse becomes 0, and only values
        /// from 0 to 9999 reach the viewer; "abc" sets NumRows to 0, while "12000" is ignored and
        /// the text box keeps showing it.
        /// </summary>
        private void numRowsTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Keys.Enter)
            {
                int i;
                try
                {
                    i = int.Parse(numRowsTextBox.Text);
                }
                catch (Exception)
                {
                    i = 0;
                }

                if (i > -1 && i < 10000)
                {
                    modelViewer.NumRows = i;
                }
                
                // Moving focus to the label takes it off the text box after entry.
                numRowsLabel.Focused = true;
            }
        }

        /// <summary>
        /// Same parsing and 0 to 9999 range as the Rows box, applied to NumCols.
        /// </summary>
        private void numColsTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Keys.Enter)
            {
                int i;
                try
                {
                    i = int.Parse(numColsTextBox.Text);
                }
                catch (Exception)
                {
                    i = 0;
                }

                if (i > -1 && i < 10000)
                {
                    modelViewer.NumCols = i;
                }

                numRowsLabel.Focused = true;
            }
        }

        private void resetRotationButton_Click(object sender, EventArgs e)
        {
            // The boxes are unchecked first and their handlers push false back to the viewer;
            // the viewer resets last, so the Backwards handler cannot flip the reset speed.
            rotateXCheckBox.Checked = false;
            rotateYCheckBox.Checked = false;
            rotateZCheckBox.Checked = false;
            rotateBackwardsCheckBox.Checked = false;
            // Rotation state in the viewer is reset through its own method after the boxes are
            // cleared.
            modelViewer.ResetRotations();

        }

        /// <summary>
        /// Same parsing and 0 to 9999 range as the Rows box; for example "35" sets Distance to 35
        /// and "-5" is ignored.
        /// </summary>
        private void distanceTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Keys.Enter)
            {
                int i;
                try
                {
                    i = int.Parse(distanceTextBox.Text);
                }
                catch (Exception)
                {
                    i = 0;
                }

                if (i > -1 && i < 10000)
                {
                    modelViewer.Distance = i;
                }

                numRowsLabel.Focused = true;
            }
        }

        /// <summary>
        /// The combo index is cast straight to DrawType, so the order of ModelPaths has to match
        /// the order of that enum. The draw type is set first; then the animation list is rebuilt
        /// and the Loop box is resynced from the viewer's current model.
        /// </summary>
        private void drawTypeComboBox_ItemIndexChanged(object sender, EventArgs e)
        {
            modelViewer.CurrentDrawType = (ModelViewer.DrawType)drawTypeComboBox.ItemIndex;
            PopulateAnimationComboBox();
            UpdateLoopCheckBox();
            numRowsLabel.Focused = true;
        }

        private void animationComboBox_ItemIndexChanged(object sender, EventArgs e)
        {
            // Starts the selected clip by its name, as listed in the combo box.
            modelViewer.StartAnimation(animationComboBox.Items[animationComboBox.ItemIndex].ToString());
            numRowsLabel.Focused = true;
        }

        private void pauseCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Pause and Loop pass their checked state straight to the viewer.
            modelViewer.IsPaused = pauseCheckBox.Checked;
        }

        private void loopCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            modelViewer.IsLooping = loopCheckBox.Checked;
        } 
        #endregion
    }
}
