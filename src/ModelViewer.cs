using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using HModelShared;

namespace Hideout
{
    /// <summary>
    /// This is a utility class for viewing and working with models
    /// </summary>
    public class ModelViewer : DrawableGameComponent
    {
        #region Enums
        /// <summary>
        /// The various hideout models that can be used by this class
        /// </summary>
        public enum DrawType
        {
            //Insert the various models you wish to have here
            HModel_01,
            HModel_02,
            HModel_03,
            HModel_04,
            HModel_05,
            /// <summary>
            /// Not a model; its value is the count of entries above and sizes the modelPaths array.
            /// </summary>
            numDrawTypes
        }
        #endregion

        //Member Variables
        Core core;
        GuiModelViewer guiModelViewer;
        FirstPersonCamera modelViewerCamera;
        string[] modelPaths;
        DrawType currentDrawType;
        List<ModelViewerModel> models;
        
        int numRows;
        int numCols;
		bool rotateXOn;
		float rotateXValue;
		bool rotateYOn;
		float rotateYValue;
		bool rotateZOn;
		float rotateZValue;
        float rotateSpeed;
        float distance;
        bool isPaused;

        #region Properties
        /// <summary>
        /// The GuiModelViewer for the ModelViewer
        /// </summary>
        public GuiModelViewer GuiModelViewer
        {
            set { guiModelViewer = value; }
            get { return guiModelViewer; }
        }

        /// <summary>
        /// String array which holds the paths for the different
        /// types of models that can be drawn
        /// </summary>
        public string[] ModelPaths
        {
            set { modelPaths = value; }
            get { return modelPaths; }
        }

        /// <summary>
        /// The current draw type.  Determines how models are drawn.
        /// Value should be chosen from the DrawType enum
        /// </summary>
        public DrawType CurrentDrawType
        {
            set 
            {
                currentDrawType = value;
                // The list is rebuilt whenever the type changes, reloading every model in the
                // grid.
                CreateModelsList();
            }
            get { return currentDrawType; }
        }

        /// <summary>
        /// Number of rows of models to be drawn on screen.
        /// Includes minimum value check
        /// </summary>
        public int NumRows
        {
            set 
            { 
                // A grid needs at least one row, so values below 1 become 1. The list is rebuilt
                // here, and Update indexes models[0] and the rest of the grid assuming they match.
                if (value < 1) numRows = 1;
                else numRows = value;
                CreateModelsList();
            }
            get { return numRows; }
        }

        /// <summary>
        /// Number of columns of models to be drawn on screen.
        /// Includes minimum value check
        /// </summary>
        public int NumCols
        {
            set 
            { 
                if (value < 1) numCols = 1;
                else numCols = value;
                CreateModelsList();
            }
            get { return numCols; }
        }

        /// <summary>
        /// Flag which represents whether rotation around world x-axis is on
        /// </summary>
        public bool RotateXOn
        {
            set { rotateXOn = value; }

            get { return rotateXOn; }
        }

        /// <summary>
        /// Value which keeps track of and is used to increment rotation around world x-axis
        /// </summary>
        public float RotateXValue
        {
            set { rotateXValue = value; }

            get { return rotateXValue; }
        }

        /// <summary>
        /// Flag which represents whether rotation around world y-axis is on
        /// </summary>
        public bool RotateYOn
        {
            set { rotateYOn  = value; }

            get { return rotateYOn ; }
        }

        /// <summary>
        /// Value which keeps track of and is used to increment rotation around world y-axis
        /// </summary>
        public float RotateYValue
        {
            set { rotateYValue = value; }

            get { return rotateYValue; }
        }

        /// <summary>
        /// Flag which represents whether rotation around world z-axis is on
        /// </summary>
        public bool RotateZOn
        {
            set { rotateZOn = value; }

            get { return rotateZOn; }
        }

        /// <summary>
        /// Value which keeps track of and is used to increment rotation around world z-axis
        /// </summary>
        public float RotateZValue
        {
            set { rotateZValue = value; }

            get { return rotateZValue; }
        }

        /// <summary>
        /// Float value which determines the speed at which rotations
        /// happen on the drawn models
        /// </summary>
        public float RotateSpeed
        {
            set { rotateSpeed = value; }

            get { return rotateSpeed; }
        }

        /// <summary>
        /// Float which determines the distance between the drawn models
        /// </summary>
        public float Distance
        {
            set { distance = value; }

            get { return distance; }
        }

        /// <summary>
        /// Flag which determines whether the animations of the drawn models
        /// are paused or not
        /// </summary>
        public bool IsPaused
        {
            set { isPaused = value; }

            get { return isPaused; }
        }

        /// <summary>
        /// Whether to loop the animation or not
        /// If not animated, returns false
        /// </summary>
        public bool IsLooping
        {
            set 
            {
                // Only the first model is checked; every model in the list is built from the same
                // path, so they are all alike.
                if (models[0].HModel.BolIsAnimated)
                {
                    foreach (ModelViewerModel model in models)
                        model.AnimationPlayer.BolIsLooping = value;
                }
            }
            get 
            {
                return (models[0].HModel.BolIsAnimated 
                    &&  models[0].AnimationPlayer.BolIsLooping);
            }
        }

#endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="core"></param>
        public ModelViewer(Core core) : base(core) 
        {
            this.core = core;
        }

        /// <summary>
        /// Allows the game component to perform any initialization it needs to before starting
        /// to run.  This is where it can query for any required services and load content.
        /// </summary>
        public override void Initialize()
        {
            // modelPaths is indexed by (int)DrawType, so each HModel_ entry needs a path at its
            // position.
            modelPaths = new string[(int)DrawType.numDrawTypes];
            modelPaths[0] = "Models\\Test\\test_model_01";
            modelPaths[1] = "Models\\Test\\test_model_02";
            modelPaths[2] = "Models\\Test\\test_model_03";
            modelPaths[3] = "Models\\Test\\test_model_04";
            modelPaths[4] = "Models\\Test\\test_model_05";

            // The camera and the GUI are added to the game's components here, so they update and
            // draw on their own.
            core.Components.Add(modelViewerCamera = new FirstPersonCamera(core));
            core.Components.Add(guiModelViewer = new GuiModelViewer(core, this));
            
            // The backing fields are set directly; the property setters would call
            // CreateModelsList before the content is loaded.
            currentDrawType = DrawType.HModel_01;
            numRows = 1;
            numCols = 1;
            distance = 20f;
            ResetRotations();
            isPaused = false;
            
			base.Initialize();
        }

        /// <summary>
        /// Disable all model rotations
        /// </summary>
        public void ResetRotations()
        {
            rotateXOn = false;
            rotateYOn = false;
            rotateZOn = false;
			rotateXValue = 0f;
			rotateYValue = 0f;
			rotateZValue = 0f;
            rotateSpeed = 0.0005f;
        }

        protected override void LoadContent()
        {
            // Models are built here, after Initialize has set the rows, columns and draw type,
            // because building them loads content.
            CreateModelsList();
            base.LoadContent();
        }

        /// <summary>
        /// Creates a new list of ModelViewerModel objects, based
        /// on the current rows/cols and the current draw type
        /// Call this to fully reset/remake the list
        /// </summary>
        public void CreateModelsList()
        {
            models = new List<ModelViewerModel>();

            for (int i = 0; i < numRows; i++)
            {
                for (int j = 0; j < numCols; j++)
                {
                    // Every grid cell gets its own ModelViewerModel from the same path, so each
                    // can animate and move separately.
                    models.Add(new ModelViewerModel(core,modelPaths[(int)currentDrawType]));
                }
            }

            //Notify GuiModelViewer that the list has changed
            guiModelViewer.PopulateAnimationComboBox();
            guiModelViewer.UpdateLoopCheckBox();
        }
        
        /// <summary>
        /// Returns the first model in the models list. 
        /// Useful to apply shader and animation changes to all models.
        /// </summary>
        /// <returns>HModel representing the first model in the models list.</returns>
        public HModel GetCurrentHModel()
        {
            return models[0].HModel;
        }

        /// <summary>
        /// Starts a specified animation on all animated models in models list
        /// Does nothing if not animated.
        /// </summary>
        /// <param name="animationName"></param>
        public void StartAnimation(string animationName)
        {
            // Every model must have a clip with this name, or the dictionary lookup throws.
            if (models[0].HModel.BolIsAnimated)
            {
                foreach (ModelViewerModel model in models)
                    model.AnimationPlayer.StartClip(
                        model.HModel.SkinningData.AnimationClips[animationName], false);
            }
        }

        /// <summary>
        /// Allows the game component to update itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Update(GameTime gameTime)
        {
            Vector3 translation = Vector3.Zero;

            //ModelViewer rotations
            if (rotateXOn)
                rotateXValue += rotateSpeed * gameTime.ElapsedGameTime.Milliseconds;
            if (rotateYOn)
                rotateYValue += rotateSpeed * gameTime.ElapsedGameTime.Milliseconds;
            if (rotateZOn)
                rotateZValue += rotateSpeed * gameTime.ElapsedGameTime.Milliseconds;

            //Model animation changes
            if (!isPaused)
            {
                foreach (ModelViewerModel model in models)
                    model.Update(gameTime);
            }

            //Update World on all HModels
            Matrix world;
            translation = Vector3.Zero;
            int modelCount = 0;
            for (int i = 0; i < numRows; i++)
            {
                for (int j = 0; j < numCols; j++)
                {
                    // Rotation is applied before translation, so each model spins around its own
                    // origin and then moves to its grid cell.
                    world = Matrix.Identity
                        * Matrix.CreateRotationX(rotateXValue)
                        * Matrix.CreateRotationY(rotateYValue)
                        * Matrix.CreateRotationZ(rotateZValue);
                    // Rows run along +X and columns along -Z. With distance 20, row 1 column 2
                    // sits at (20, 0, -40).
                    translation.X = i * distance;
                    translation.Z = -1 * j * distance;
                    world *= Matrix.CreateTranslation(translation);

                    // modelCount walks the grid row by row, the same order CreateModelsList adds
                    // models, so the list size must equal numRows times numCols.
                    models[modelCount].World = world;

                    modelCount++;
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Allows the game component to draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        public override void Draw(GameTime gameTime)
        {
            foreach (ModelViewerModel model in models)
                model.Draw(modelViewerCamera);

            base.Draw(gameTime);
        }

    }
}
