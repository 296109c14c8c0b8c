/*
 * Lets a UGUI canvas draw a mesh that is built elsewhere. OnPopulateMesh emits no vertices.
 * Instead, sharedMesh is handed to the CanvasRenderer in the PreRender rebuild and again on every
 * Update. A texture assigned through the texture property overrides the material's own.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

namespace DragonBones
{
    /// <summary>
    /// - The UGUI Display component.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    [ExecuteInEditMode]
    public class UnityUGUIDisplay : MaskableGraphic
    {
        /// <internal/>
        [HideInInspector]
        public Mesh sharedMesh;

        /// <summary>
        /// - The UGUI Display texture.
        /// </summary>
        /// <language>en_US</language>
        /// <summary>
        /// - 该贴图。
        /// </summary>
        /// <language>zh_CN</language>
        public override Texture mainTexture
        {
            get
            {
                // Falls back to the material's texture when no texture has been assigned.
                return this._texture == null ? this.material.mainTexture : this._texture;
            }
        }
        /// <inheritDoc/>
        public Texture texture
        {
            get
            {
                return this._texture;
            }
            set
            {
                // Skips equal values, so the material is marked dirty only on a real change.
                if (this._texture == value)
                {
                    return;
                }

                this._texture = value;
                this.SetMaterialDirty();
            }
        }

        /// <inheritDoc/>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // Leaves Graphic's own geometry empty, so only sharedMesh is drawn.
            vh.Clear();
        }
        /// <inheritDoc/>
        public override void Rebuild(CanvasUpdate update)
        {
            base.Rebuild(update);

            // Culled renderers skip the mesh upload.
            if (this.canvasRenderer.cull)
            {
                return;
            }

            if (update == CanvasUpdate.PreRender)
            {
                this.canvasRenderer.SetMesh(this.sharedMesh);
            }
        }
        void Update() 
        {
            // Pushes the mesh every frame, in edit mode too because of ExecuteInEditMode, so
            // changes to sharedMesh show without waiting for a rebuild.
            this.canvasRenderer.SetMesh(this.sharedMesh);
        }
        private Texture _texture;
    }
}
