using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using DaldeRio.engineCore.utils;

namespace DaldeRio.engineCore.utils
{
    /// <summary>
    /// This hack checks for existing assets of the specified type. If a match is found, it returns that reference
    /// Otherwise, it reads the asset from the Content Manager of the calling class and returns the loaded reference.
    /// </summary>
    public class SharedContentManager : ContentManager
    {
        /// <summary>
        /// One process-wide cache shared by every SharedContentManager: each asset name is read
        /// from disk once, and Load calls are counted per name.
        /// </summary>
        private class CommonContentManager : ContentManager
        {
            private class ReferencedAsset
            {
                public object Asset;
                public int References;
            }

            private readonly Dictionary<string, ReferencedAsset> references = new Dictionary<string, ReferencedAsset>();

            public CommonContentManager(IServiceProvider serviceProvider, string rootDirectory)
                : base(serviceProvider, rootDirectory)
            {
            }

            /// <summary>
            /// The cache is keyed by name only, so loading a cached name with a different T casts
            /// the first object and can throw InvalidCastException. The count rises on every call,
            /// including repeats from the same manager.
            /// </summary>
            public override T Load<T>(string assetName)
            {
                ReferencedAsset asset;
                if (!references.TryGetValue(assetName, out asset))
                {
                    asset = new ReferencedAsset { Asset = ReadAsset<T>(assetName, null) };
                    references.Add(assetName, asset);
                }
                asset.References++;
                return (T)asset.Asset;
            }
            /// <summary>
            /// Decrements once per entry in the container's list, matching the one increment made
            /// per Load call.
            /// </summary>
            public void Unload(SharedContentManager container)
            {
                foreach (var name in container.loadedAssets)
                {
                    if (references.ContainsKey(name))
                    {
                        var asset = references[name];
                        asset.References--;
                        // Only disposable assets are evicted at zero. Others stay cached with a
                        // count of 0, and the next Load raises it to 1.
                        if (asset.References == 0 && asset.Asset is IDisposable)
                        {
                            Console.WriteLine("Unload {0}", name);
                            (asset.Asset as IDisposable).Dispose();
                            references.Remove(name);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Created by the first instance, using that instance's service provider and root
        /// directory. Later instances' rootDirectory does not affect shared loads.
        /// </summary>
        private static CommonContentManager Common;

        private List<string> loadedAssets;

        /// <summary>
        /// Constructor for instances of this content manager
        /// </summary>
        /// <param name="serviceProvider">Service provider for internal use</param>
        /// <param name="rootDirectory">Base directory for loading content</param>
        public SharedContentManager(IServiceProvider serviceProvider, string rootDirectory)
            : base(serviceProvider, rootDirectory)
        {
            EnsureSharedInitialized(serviceProvider, rootDirectory);
            loadedAssets = new List<string>();
        }

        static void EnsureSharedInitialized(IServiceProvider serviceProvider, string rootDirectory)
        {
            if (Common == null)
                Common = new CommonContentManager(serviceProvider, rootDirectory);
        }

        /// <summary>
        /// When overridden in a derived class, looks up and caches a named asset.
        /// </summary>
        /// <typeparam name="T">Type of asset</typeparam>
        /// <param name="assetName">Name of the asset</param>
        /// <returns>Loaded asset</returns>
        public override T Load<T>(string assetName)
        {
            // Recorded once per call, so a name loaded twice here is released twice on Unload.
            loadedAssets.Add(assetName);
            return Common.Load<T>(assetName);
        }

        /// <summary>
        /// Release dereferences assets from the shared content manager
        /// </summary>
        public override void Unload()
        {
            if (loadedAssets == null)
                throw new ObjectDisposedException(typeof(SharedContentManager).Name);
            // Must run before the list is cleared, because Common.Unload walks this list.
            Common.Unload(this);
            loadedAssets.Clear();
            // Load never goes through the base cache, so the base class holds nothing of these
            // shared assets.
            base.Unload();
        }
    }
}
