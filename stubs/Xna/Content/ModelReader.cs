// Stand-in for the XNA Framework 3.1: the reader of Model assets. Reads the bones, then the meshes
// (vertex positions, vertex stride, effects), then the Tag.
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    internal class ModelReader : ContentTypeReader<Model>
    {
        protected internal override Model Read(ContentReader input, Model existingInstance)
        {
            int boneCount = ReadCount(input, "bone");
            List<ModelBone> bones = new List<ModelBone>(boneCount);
            for (int i = 0; i < boneCount; i++)
            {
                string name = input.ReadString();
                int parent = input.ReadInt32();
                Matrix transform = input.ReadMatrix();
                ModelBone bone = new ModelBone(i, name, transform);
                if (parent >= 0)
                {
                    if (parent >= i)
                    {
                        throw new ContentLoadException("Error loading \"" + input.AssetName + "\": bone " + i + " has parent " + parent + "; parents must come first.");
                    }
                    bone.Parent = bones[parent];
                }
                bones.Add(bone);
            }

            int meshCount = ReadCount(input, "mesh");
            List<ModelMesh> meshes = new List<ModelMesh>(meshCount);
            for (int i = 0; i < meshCount; i++)
            {
                string name = input.ReadString();
                int parentBone = input.ReadInt32();
                if (parentBone < 0 || parentBone >= bones.Count)
                {
                    throw new ContentLoadException("Error loading \"" + input.AssetName + "\": mesh " + name + " has no bone " + parentBone + ".");
                }
                int vertexStride = input.ReadInt32();
                float[] vertices = ParseFloats(input.ReadString(), input.AssetName);
                int floatsPerVertex = vertexStride / sizeof(float);
                if (vertexStride < 3 * sizeof(float) || vertexStride % sizeof(float) != 0
                    || vertices.Length == 0 || vertices.Length % floatsPerVertex != 0)
                {
                    throw new ContentLoadException("Error loading \"" + input.AssetName + "\": mesh " + name + " has vertex data that does not fit its stride " + vertexStride + ".");
                }

                int effectCount = ReadCount(input, "effect");
                List<Effect> effects = new List<Effect>(effectCount);
                for (int j = 0; j < effectCount; j++)
                {
                    effects.Add(input.ReadObject<Effect>());
                }

                // Each mesh gets exactly one part and no index buffer, and its bounding sphere is
                // computed from the first three floats of each vertex. XNA's model reader instead
                // reads the parts, index data and bounding sphere from the asset.
                meshes.Add(new ModelMesh(
                    name,
                    bones[parentBone],
                    new VertexBuffer(vertices),
                    new ModelMeshPart[] { new ModelMeshPart(vertexStride) },
                    effects,
                    CreateBoundingSphere(vertices, floatsPerVertex)));
            }

            object tag = input.ReadObject<object>();
            return new Model(bones, meshes, tag);
        }

        private static int ReadCount(ContentReader input, string what)
        {
            int count = input.ReadInt32();
            if (count < 0)
            {
                throw new ContentLoadException("Error loading \"" + input.AssetName + "\": negative " + what + " count.");
            }
            return count;
        }

        private static float[] ParseFloats(string text, string assetName)
        {
            string[] parts = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            float[] values = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                {
                    throw new ContentLoadException("Error loading \"" + assetName + "\": vertex value \"" + parts[i] + "\" is not a number.");
                }
            }
            return values;
        }

        /// <summary>
        /// Sphere centred on the middle of the vertices' box, reaching the farthest vertex.
        /// </summary>
        private static BoundingSphere CreateBoundingSphere(float[] vertices, int floatsPerVertex)
        {
            float minX = vertices[0], minY = vertices[1], minZ = vertices[2];
            float maxX = minX, maxY = minY, maxZ = minZ;
            for (int i = floatsPerVertex; i < vertices.Length; i += floatsPerVertex)
            {
                minX = Math.Min(minX, vertices[i]);
                minY = Math.Min(minY, vertices[i + 1]);
                minZ = Math.Min(minZ, vertices[i + 2]);
                maxX = Math.Max(maxX, vertices[i]);
                maxY = Math.Max(maxY, vertices[i + 1]);
                maxZ = Math.Max(maxZ, vertices[i + 2]);
            }

            float centerX = (minX + maxX) / 2f, centerY = (minY + maxY) / 2f, centerZ = (minZ + maxZ) / 2f;
            double radiusSquared = 0;
            for (int i = 0; i < vertices.Length; i += floatsPerVertex)
            {
                double dx = vertices[i] - centerX, dy = vertices[i + 1] - centerY, dz = vertices[i + 2] - centerZ;
                radiusSquared = Math.Max(radiusSquared, dx * dx + dy * dy + dz * dz);
            }
            return new BoundingSphere(new Vector3(centerX, centerY, centerZ), (float)Math.Sqrt(radiusSquared));
        }
    }
}
