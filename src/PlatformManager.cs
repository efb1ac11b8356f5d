/*
 * Picks an asset resolution once at init from system memory, exposing it as CurrentPlatform and
 * setting the tk2d platform string that MountAssetManager uses to name bundle assets.
 * GetMaxTextureSize reads the OpenGL ES texture limit through Android Java calls.
 */
using UnityEngine;

#region Classes

public class PlatformManager : BanditsSingleton<PlatformManager>
{
	public enum AssetPlatform
	{
		None = 0,
		SD = 1,
		HD = 2,
		SHD = 3,
	}

	#region Properties
	
	public AssetPlatform CurrentPlatform { get; private set; }
	
	#endregion //Properties
	#region Methods

	protected override void Init()
	{
		base.Init();
		SetAssetPlatformSize();
	}

	public void SetAssetPlatformSize()
	{
		// systemMemorySize is in megabytes: 1024 gives "2x" and HD, 512 or less gives "1x" and SD;
		// None and SHD are never chosen here.
		int memSize = SystemInfo.systemMemorySize;
		if (memSize > 512)
		{
			tk2dSystem.CurrentPlatform = "2x";
			CurrentPlatform = AssetPlatform.HD;
		}
		else
		{
			tk2dSystem.CurrentPlatform = "1x";
			CurrentPlatform = AssetPlatform.SD;
		}
		DisableLogging.Logger.Log("PlatformManager: Current screen size (" + Screen.currentResolution.width + ", " + Screen.currentResolution.height + ").");
		DisableLogging.Logger.Log("PlatformManager: Setting asset platform size to " + CurrentPlatform + ".");
	}

	/// <summary>
	/// Uses AndroidJavaClass, so it only works on Android; glGetIntegerv writes the limit into
	/// element 0 of a one-int IntBuffer, which is then read back.
	/// </summary>
	public static int GetMaxTextureSize()
	{
		using (AndroidJavaClass gl = new AndroidJavaClass("android.opengl.GLES20"))
		{
			using (AndroidJavaClass intClass = new AndroidJavaClass("java.nio.IntBuffer"))
			{
				AndroidJavaObject intBuffer = intClass.CallStatic<AndroidJavaObject>("allocate", new object[]{1});
				int GL_MAX_TEXTURE_SIZE = gl.GetStatic<int>("GL_MAX_TEXTURE_SIZE");
				gl.CallStatic("glGetIntegerv", new object[]{GL_MAX_TEXTURE_SIZE, intBuffer});

				return intBuffer.Call<int>("get", new object[]{0});
			}
		}
	}

	#endregion //Methods
}

#endregion //Classes
