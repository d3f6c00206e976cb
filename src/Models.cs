/*
 * Loads one DrawableModel for each ModelType into a static dictionary and fills a table of
 * animation clip names, once per process. LoadDrawableModels walks the ModelType enum from zero up
 * to LENGTH. It splits each member's name into a three-letter group prefix and the text after the
 * underscore, then uses the prefix to pick a content folder. The isLoaded flag turns later calls
 * into no-ops. Both drawableModels and animationList start empty and are only filled by that call,
 * so it must run before either is read.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Hideout
{
    public static class Models
    {
        #region Public Enumerations
        public enum AnimationType
        {
            BoxMoving,
            BoxStopped,
            BoxFallingAppart,

            LegsRunning,
            LegsStading,
            LegsAbduction,

            KidHiding,
            KidRescued,
            KidAbduction,


            /// <summary>
            /// LENGTH is a count marker, not an animation, and gets no entry in animationList.
            /// </summary>
            LENGTH
        }
        /// <summary>
        /// Every member follows a "grp_Name" shape: the first three characters pick the folder and
        /// everything from index 4 on is the asset name. For example, env_HouseBlue gives group
        /// "env" and name "HouseBlue", which loads Models\Environment\HouseBlue.
        /// </summary>
        public enum ModelType
        {
            env_Bench,
            env_BirdFeeder,
            env_border1,
            env_Fence,
            env_GroundMap1,
            env_HouseBlue,
            env_HouseRed,
            env_HouseYellow,
            env_Sand,
            env_FlowerPatchRed,
            env_FlowerPatchYellow,
            env_HedgeShort,
            env_HedgeTall,
            env_MailBox,
            env_PicnicBench,
            env_PlayStructure,
            env_Shed,
            env_Tree,
            env_TreeHouse,
            env_TreeLine,
            env_TreeLineB,
            env_TreeLongA,
            env_TreeLongB,
            env_TreeSwing,


            kid_kid1,
            kid_kid2,
            kid_kid3,
            kid_kid4,

            ufo_ufo,

            pup_Candy,
            pup_Juice,
            pup_Tape,
            otr_box,
            otr_skybox,
            otr_legs,

            fsd_BirdFeeder,
            fsd_candy,
            fsd_fence,
            fsd_grass,
            fsd_hedgeShort,
            fsd_hedgeTall,
            fsd_house,
            fsd_juice,
            fsd_mailBox,
            fsd_tape,
            fsd_Tree,
            fsd_treeSwing,
            fsd_ufo,
            /// <summary>
            /// LENGTH must stay last, because the loader stops just before it; any member placed
            /// after it would never be loaded.
            /// </summary>
            LENGTH
        }
        #endregion
        #region Member Variables
        /// <summary>
        /// Set only at the very end of a load. If a content load throws partway, the flag stays
        /// false while the entries already added remain, so a repeated call reaches Dictionary.Add
        /// with an existing key and throws.
        /// </summary>
        private static bool isLoaded = false;
        /// <summary>
        /// Public, mutable array holding the two flower patch types.
        /// </summary>
        public static ModelType[] NonCollidableModels = new ModelType[]{ModelType.env_FlowerPatchRed, ModelType.env_FlowerPatchYellow}; 
        /// <summary>
        /// List of all the drawable models in the game.
        /// </summary>
        public static Dictionary<ModelType, DrawableModel> drawableModels = new Dictionary<ModelType, DrawableModel>();

        /// <summary>
        /// List of the animation names, keyed by animation type.
        /// </summary>
        public static Dictionary<AnimationType, string> animationList = new Dictionary<AnimationType, string>();

        #endregion
        #region P Load Models
        public static void LoadDrawableModels(Core core)
        {
            if (!isLoaded)
            {
                // Casting the index back to ModelType relies on the enum keeping default values
                // that run 0, 1, 2 and so on with no gaps.
                for (int index = 0; index < (int)Models.ModelType.LENGTH; index++)
                {
                    Models.ModelType modelType = ((Models.ModelType)index);
                    // Substring(0, 3) needs names of at least three characters, and Substring(4)
                    // skips the underscore at index 3. A prefix that matches none of the branches
                    // below is passed over, leaving that type with no dictionary entry.
                    string modelGroup = modelType.ToString().Substring(0, 3);
                    string modelName = modelType.ToString().Substring(4);
                    if (modelGroup == "env") // These are environment models.
                    {
                        // Each branch differs only in its folder; the loaded Model and its type go
                        // to DrawableModel together.
                        Models.drawableModels.Add(
                            modelType,
                            new DrawableModel(
                                core,
                                core.Content.Load<Model>(@"Models\Environment\" + modelName),
                                modelType));
                    }
                    else if (modelGroup == "kid") // These are Kids
                    {
                        Models.drawableModels.Add(
                            modelType,
                            new DrawableModel(
                                core,
                                core.Content.Load<Model>(@"Models\Kids\" + modelName),
                                modelType));
                    }
                    else if (modelGroup == "ufo") // These are UFOs
                    {
                        Models.drawableModels.Add(
                            modelType,
                            new DrawableModel(
                                core,
                                core.Content.Load<Model>(@"Models\UFOs\" + modelName),
                                modelType));
                    }
                    else if (modelGroup == "pup")// These are Powerups.
                    {
                        Models.drawableModels.Add(
                            modelType,
                            new DrawableModel(
                                core,
                                core.Content.Load<Model>(@"Models\Powerups\" + modelName),
                                modelType));
                    }
                    else if (modelGroup == "otr") // These are others.
                    {
                        Models.drawableModels.Add(
                            modelType,
                            new DrawableModel(
                                core,
                                core.Content.Load<Model>(@"Models\Other\" + modelName),
                                modelType));
                    }
                    else if (modelGroup == "fsd") // These are the full scene demo models.
                    {
                        Models.drawableModels.Add(
                            modelType,
                            new DrawableModel(
                                core,
                                core.Content.Load<Model>(@"Models\FullSceneDemo\" + modelName),
                                modelType));
                    }
                }
                // Several types share a clip name. BoxStopped and LegsStading both map to "Take
                // 001", while BoxMoving, LegsRunning and LegsAbduction all map to "Moving".
                animationList.Add(AnimationType.BoxFallingAppart, "FallingApart");
                animationList.Add(AnimationType.BoxMoving, "Moving");
                animationList.Add(AnimationType.BoxStopped, "Take 001");

                animationList.Add(AnimationType.KidAbduction, "Abduction");
                animationList.Add(AnimationType.KidHiding, "Hiding");
                animationList.Add(AnimationType.KidRescued, "Running");

                animationList.Add(AnimationType.LegsStading, "Take 001");
                animationList.Add(AnimationType.LegsRunning, "Moving");
                animationList.Add(AnimationType.LegsAbduction, "Moving");
                // Set last, so the flag becomes true only after every model and every clip name
                // has been added.
                isLoaded = true;
            }
        }
        #endregion
    }
}
