using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;
using Microsoft.Xna.Framework.Content;
using HModelShared;

namespace Hideout
{
    /// <summary>
    /// Wraps a processed Model and builds its collision volume once, at construction. UFOs and
    /// power-ups get a bounding sphere, and everything else gets boxes. Only the getters that match
    /// UsesBoundingSphere may be called; the others throw.
    /// </summary>
    public class DrawableModel
    {
        #region Members
        Core core;
        Model model;
        HModel hModel;
        Matrix[] nonAnimatedBoneTransforms;
        Models.ModelType modelType;
        bool useCustomOpacity;
        bool usesBoundingSphere;

        DrawableCube cube;                      //For testing purposes
        public bool drawBoxes;

        BoundingSphere boundingSphere;          //Only for objects whose collision detection only needs a bounding sphere.
        BoundingBox drawingBoundingBox;
        BoundingBox boundingBox;
        #endregion

        #region Properties
        public Model Model
        {
            get { return model; }
            set { model = value; }
        }

        public HModel HModel
        {
            get { return hModel; }
            set { hModel = value; }
        }

        public Models.ModelType ModelType
        {
            get { return modelType; }
        }

        public bool UsesBoundingSphere
        {
            get { return usesBoundingSphere; }
            set { usesBoundingSphere = value; }
        }

        public BoundingSphere BoundingSphere
        {
            get
            {
                if (usesBoundingSphere == true)
                {
                    return boundingSphere;
                }
                else
                {
                    throw new InvalidOperationException("There is no bounding sphere for this object, so please don't try to access it. Use 'UsesBoundingSphere' to check first");
                }
            }
        }

        public BoundingBox DrawingBoundingBox
        {
            get
            {
                if (usesBoundingSphere == false)
                {
                    return drawingBoundingBox;
                }
                else
                {
                    throw new InvalidOperationException("There is no bounding box for this object, so please don't try to access it. Use 'UsesBoundingSphere' to check first");
                }
            }
        }

        public BoundingBox BoundingBox
        {
            get
            {
                if (usesBoundingSphere == false)
                {
                    return boundingBox;
                }
                else
                {
                    throw new InvalidOperationException("There is no bounding box for this object, so please don't try to access it. Use 'UsesBoundingSphere' to check first");
                }
            }
        }

        public bool BolIsAnimated
        {
            get
            {
                if (hModel != null && hModel.BolIsAnimated == true) { return true; }
                else { return false; };
            }
        }
        #endregion

        #region Constructor
        //Constructor for HModelEffect
        public DrawableModel(Core core, Model model, Models.ModelType modelType)
        {
            this.core = core;
            this.modelType = modelType;
            // The model passed in is replaced by the processed one, and hModel is filled through
            // the out parameter. The later bone and vertex work reads the parameter `model`, not
            // this.model.
            this.model = HModelHelper.ProcessModel(core, model, out hModel);

            if (modelType == Models.ModelType.env_GroundMap1)
            {
                foreach (ModelMesh mesh in this.model.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        if (effect is HModelEffect)
                        {
                            // Specular is switched off for the ground map only.
                            effect.Parameters["SpecularIntensity"].SetValue(0f);
                        }
                    }
                }
            }

            //Create a new array containing the non-animated bone transforms. for now
            nonAnimatedBoneTransforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(nonAnimatedBoneTransforms);

            if (modelType == Models.ModelType.otr_box || modelType == Models.ModelType.otr_legs)
            {
                // Only these two types get the Alpha parameter set in Draw, so the opacity
                // argument is ignored for every other model.
                useCustomOpacity = true;
            }

            #region Figuring out which type of bounding model the model will have.
            switch (modelType)
            {
                case Models.ModelType.ufo_ufo:
                case Models.ModelType.pup_Candy:
                case Models.ModelType.pup_Juice:
                case Models.ModelType.pup_Tape:
                    usesBoundingSphere = true;
                    break;
                default:
                    break;
            }

            if (usesBoundingSphere == true)
            {
                boundingSphere = new BoundingSphere();
                foreach (ModelMesh mesh in model.Meshes)
                {
                    // Each mesh sphere is moved by its parent bone; the first one starts the merge,
                    // so the result encloses the meshes only.
                    BoundingSphere meshSphere = mesh.BoundingSphere.Transform(nonAnimatedBoneTransforms[mesh.ParentBone.Index]);
                    boundingSphere = mesh == model.Meshes[0] ? meshSphere : BoundingSphere.CreateMerged(boundingSphere, meshSphere);
                }

                cube = new DrawableCube(core, Color.Green);     //Create a cube of a particular color to represent the bounding box for testing

                // Returning early leaves both boxes unset. Their getters throw for sphere models,
                // so the unset values cannot be read.
                return;
            }
            #endregion

            //Initialize the dimensions of the object's drawing bounding box
            drawingBoundingBox = new BoundingBox();

            BoundingBox drawingMeshBox = new BoundingBox();
            bool containsBoundingBox = false;
            bool drawingBoxIsEmpty = true;

            #region BoundingBox prep (needs to be animated but preferrably only if animations are played
            //If its hidden mesh is animated, get the appropriate animation player
            AnimationPlayer boundingBoxAnimationPlayer;

            Matrix[] skinTransforms;
            if (BolIsAnimated == true)
            {
                boundingBoxAnimationPlayer = GetNewAnimationPlayer();

                // Kid models get a player with no clip started, so their skin transforms come from
                // the player as it is just after creation, not from the "Take 001" clip.
                if (ModelType != Models.ModelType.kid_kid1 && ModelType != Models.ModelType.kid_kid2 && ModelType != Models.ModelType.kid_kid3 && ModelType != Models.ModelType.kid_kid4)
                {
                    boundingBoxAnimationPlayer.StartClip(HModel.SkinningData.AnimationClips["Take 001"], false);                    // Pass in a matrix containing the position of the mesh in the world
                    // Advancing by one tick (TimeSpan(1)) poses the clip at its start, so the box
                    // is measured from the first frame.
                    boundingBoxAnimationPlayer.Update(new TimeSpan(1), true, Matrix.Identity);
                }

                //Calculate the skinning transforms that are made with both the bones and a Matrix.Identity
                skinTransforms = boundingBoxAnimationPlayer.GetSkinTransforms();
            }
            else
            {
                skinTransforms = nonAnimatedBoneTransforms;
            }

            #endregion

            //Process the vertex buffer of the model to figure out the bounding box of the model.
            foreach (ModelMesh mesh in model.Meshes)
            {
                // The whole vertex buffer is read as floats. Vertex positions are taken as the
                // first three floats of each vertex, stepping by the stride of the first mesh
                // part. For example, a 32-byte stride means stepping 8 floats.
                float[] vertexData = new float[mesh.VertexBuffer.SizeInBytes / (sizeof(float))];        //Creates an array the appropriate size. sizeof(float) = 4.
                mesh.VertexBuffer.GetData<float>(vertexData);                                           //Gets the vertex data

                int vertexCount = mesh.VertexBuffer.SizeInBytes / mesh.MeshParts[0].VertexStride;
                Vector3[] meshSpace = new Vector3[vertexCount];
                int j = 0; //another indexer
                for (int i = 0; i < mesh.VertexBuffer.SizeInBytes / (sizeof(float)); i += mesh.MeshParts[0].VertexStride / (sizeof(float)))              //increment i to get coordinates if vertex has more than just positions
                {
                    meshSpace[j] = new Vector3(vertexData[i], vertexData[i + 1], vertexData[i + 2]);
                    j++;
                }

                Vector3 drawingMeshBoxMin = Vector3.Transform(meshSpace[0], skinTransforms[mesh.ParentBone.Index]);
                Vector3 drawingMeshBoxMax = drawingMeshBoxMin;
                for (int i = 1; i < vertexCount; i++)
                {
                    // Each vertex is moved into model space using its mesh's parent bone, so boxes
                    // from different meshes share one space.
                    Vector3 transformedVector = Vector3.Transform(meshSpace[i], skinTransforms[mesh.ParentBone.Index]);     //I think this Vector transformation is what makes the bounding box vertices work.

                    if (transformedVector.X > drawingMeshBoxMax.X)
                    {
                        drawingMeshBoxMax.X = transformedVector.X;
                    }
                    else if (transformedVector.X < drawingMeshBoxMin.X)
                    {
                        drawingMeshBoxMin.X = transformedVector.X;
                    }

                    if (transformedVector.Y > drawingMeshBoxMax.Y)
                    {
                        drawingMeshBoxMax.Y = transformedVector.Y;
                    }
                    else if (transformedVector.Y < drawingMeshBoxMin.Y)
                    {
                        drawingMeshBoxMin.Y = transformedVector.Y;
                    }

                    if (transformedVector.Z > drawingMeshBoxMax.Z)
                    {
                        drawingMeshBoxMax.Z = transformedVector.Z;
                    }
                    else if (transformedVector.Z < drawingMeshBoxMin.Z)
                    {
                        drawingMeshBoxMin.Z = transformedVector.Z;
                    }
                }

                // A mesh named "BoundingBox" becomes the collision box and is left out of the
                // drawing box, which holds every other mesh. Draw also skips this mesh.
                if (mesh.Name == "BoundingBox")
                {
                    containsBoundingBox = true;

                    drawingMeshBox.Min = drawingMeshBoxMin;
                    drawingMeshBox.Max = drawingMeshBoxMax;

                    continue;
                }

                //Update the drawing bounding box based on the values obtained from the bounding box of the current mesh.
                Vector3 boundingBoxMax;
                // The first mesh's box is taken whole; later meshes are merged into it.
                if (drawingBoxIsEmpty)
                {
                    boundingBoxMax = drawingMeshBoxMax;
                }
                else
                {
                    boundingBoxMax = drawingBoundingBox.Max;
                    if (drawingMeshBoxMax.X > boundingBoxMax.X)
                    {
                        boundingBoxMax.X = drawingMeshBoxMax.X;
                    }

                    if (drawingMeshBoxMax.Y > boundingBoxMax.Y)
                    {
                        boundingBoxMax.Y = drawingMeshBoxMax.Y;
                    }

                    if (drawingMeshBoxMax.Z > boundingBoxMax.Z)
                    {
                        boundingBoxMax.Z = drawingMeshBoxMax.Z;
                    }
                }

                Vector3 boundingBoxMin;
                if (drawingBoxIsEmpty)
                {
                    boundingBoxMin = drawingMeshBoxMin;
                }
                else
                {
                    boundingBoxMin = drawingBoundingBox.Min;
                    if (drawingMeshBoxMin.X < boundingBoxMin.X)
                    {
                        boundingBoxMin.X = drawingMeshBoxMin.X;
                    }

                    if (drawingMeshBoxMin.Y < boundingBoxMin.Y)
                    {
                        boundingBoxMin.Y = drawingMeshBoxMin.Y;
                    }

                    if (drawingMeshBoxMin.Z < boundingBoxMin.Z)
                    {
                        boundingBoxMin.Z = drawingMeshBoxMin.Z;
                    }
                }

                drawingBoundingBox.Max = boundingBoxMax;
                drawingBoundingBox.Min = boundingBoxMin;
                drawingBoxIsEmpty = false;
            }

            // When no "BoundingBox" mesh exists, collision uses the same box as drawing.
            if (containsBoundingBox == true)
            {
                boundingBox = drawingMeshBox;
            }
            else
            {
                boundingBox = drawingBoundingBox;
            }

            cube = new DrawableCube(core, Color.Red);     //Create a cube of a particular color to represent the bounding box for testing
        }
        #endregion

        #region Methods
        //Animation
        public AnimationPlayer GetNewAnimationPlayer()
        {
            // Returns null for a static model, so callers must check before using the result.
            if (hModel.BolIsAnimated == true)
            {
                return new AnimationPlayer(hModel.SkinningData);
            }
            else
            {
                return null;
            }
        }

        //Drawing
        public void Draw(Matrix world, Camera camera, float opacity, Vector3 maxVertex, Vector3 minVertex)
        {
            Draw(world, camera, opacity, null, maxVertex, minVertex);
        }

        //Draw for HModelEffect
        public void Draw(Matrix world, Camera camera, float opacity, AnimationPlayer animationPlayer, Vector3 maxVertex, Vector3 minVertex)
        {
            //Use the model's default skin transforms if none is set (or it's not animated)
            Matrix[] skinTransforms = nonAnimatedBoneTransforms;
            // The bind-pose transforms are used when no player is given or the model is static.
            if (animationPlayer != null && hModel.BolIsAnimated == true)
            {
                skinTransforms = animationPlayer.GetSkinTransforms();
            }

            foreach (ModelMesh mesh in model.Meshes)
            {
                if (mesh.Name != "BoundingBox")
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        if (hModel.BolIsAnimated == true)
                        {
                            // Only animated effects receive Bones. Static meshes get their parent
                            // bone's transform in World instead.
                            effect.Parameters["Bones"].SetValue(skinTransforms);
                        }

                        //Draw the mesh with the appropriate effect
                        effect.Parameters["World"].SetValue(hModel.BolIsAnimated ? world : skinTransforms[mesh.ParentBone.Index] * world);
                        effect.Parameters["View"].SetValue(camera.View);
                        effect.Parameters["Projection"].SetValue(camera.Projection);
                        effect.Parameters["CameraPosition"].SetValue(camera.Position);

                        //Set a custom opacity, its appropriate.
                        if (useCustomOpacity == true)
                        {
                            effect.Parameters["Alpha"].SetValue(opacity);
                        }
                    }

                    mesh.Draw();
                }
            }
        }
        #endregion
    }
}
