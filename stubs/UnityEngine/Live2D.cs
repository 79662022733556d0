// Live2D stand-in (not the Live2D SDK): only the renderer's model type that IPlatformManager names.
namespace live2d
{
    public class ALive2DModel { }
}
