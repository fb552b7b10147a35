/*
 * Declares a bridge to one displayed object, covering visibility, disposal, matrix and transform
 * updates, color offsets and multipliers, and blend mode. It also adds the object to a container
 * or removes it. The index passed to AddDisplay defaults to -1.
 */
using DragonBones.Objects;
using Com.Viperstudio.Geom;

namespace DragonBones.Display
{
    public interface IDisplayBridge
    {
        bool Visible { get; set; }
        object Display { get; set; }
        void Dispose();
        void UpdateTransform(Matrix matrix, DBTransform transform);
        void UpdateColor(float aOffset, float rOffset, float gOffset, float bOffset, float aMultiplier, float rMultiplier, float gMultiplier, float bMultiplier);
        void UpdateBlendMode(string blendMode);
        void AddDisplay(object container, float index = -1);
        void RemoveDisplay();    
    }
}
