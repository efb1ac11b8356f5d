// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): a device's Java classes are not
// here, so the few the game asks about answer as a phone's would (GLES20's maximum texture size through an
// IntBuffer). Any other call fails as a missing Java class does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly int[] buffer;

        internal AndroidJavaObject(int[] buffer)
        {
            this.buffer = buffer;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (buffer != null && methodName == "get")
            {
                return (T)(object)buffer[Convert.ToInt32(args[0])];
            }
            throw new MissingMethodException("AndroidJavaObject", methodName);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : IDisposable
    {
        public const int MaxTextureSize = 4096;
        private const int GL_MAX_TEXTURE_SIZE = 0x0D33;

        private readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "android.opengl.GLES20" && fieldName == "GL_MAX_TEXTURE_SIZE")
            {
                return (T)(object)GL_MAX_TEXTURE_SIZE;
            }
            throw new MissingFieldException(className, fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (className == "java.nio.IntBuffer" && methodName == "allocate")
            {
                return (T)(object)new AndroidJavaObject(new int[Convert.ToInt32(args[0])]);
            }
            throw new MissingMethodException(className, methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (className == "android.opengl.GLES20" && methodName == "glGetIntegerv" && Convert.ToInt32(args[0]) == GL_MAX_TEXTURE_SIZE)
            {
                ((AndroidJavaObject)args[1]).buffer[0] = MaxTextureSize;
                return;
            }
            throw new MissingMethodException(className, methodName);
        }

        public void Dispose()
        {
        }
    }
}
