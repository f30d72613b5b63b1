using System;
using System.Reflection;

namespace TPhotoRipperPlugInSDK
{
    public class TPhotoRipperPlugInLoader
    {
        private IPhotoRipperPlugIn _plugIn;

        /// <summary>
        /// Creates the first public, non-abstract class of the DLL that implements
        /// IPhotoRipperPlugIn; any failure leaves the loader not ready instead of throwing.
        /// </summary>
        public TPhotoRipperPlugInLoader(string fileName)
        {
            try
            {
                foreach (Type type in Assembly.LoadFrom(fileName).GetExportedTypes())
                {
                    if (type.IsClass && type.IsAbstract == false && typeof(IPhotoRipperPlugIn).IsAssignableFrom(type))
                    {
                        _plugIn = (IPhotoRipperPlugIn)Activator.CreateInstance(type);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                _plugIn = null;
            }
        }

        public bool isReady
        {
            get { return _plugIn != null; }
        }

        public IPhotoRipperPlugIn plugIn
        {
            get { return _plugIn; }
        }
    }
}
