/*
 * Loads bytes, strings, models and model textures by path for the platform, and writes log text.
 */
using System;

namespace live2d.framework
{
	public interface IPlatformManager
	{
		byte[] loadBytes(String path);
		String loadString(String path);
		ALive2DModel loadLive2DModel(String path);

        void loadTexture(ALive2DModel model, int no, String path);

		void log(String txt);
	}
}
