/*
 * Caches loaded physics models by a normalized file name, so repeated loads of one path share a
 * single model. Init must run once before Instance is used. Shutdown disposes every cached model
 * and clears the singleton.
 */
using System;
using System.Collections.Generic;
using Engine.Utils;
using Engine.MathEx;
using Engine;
using Engine.PhysicsSystem;

namespace Bugs
{
	class PhysicsModelManager
	{
		static PhysicsModelManager instance;
		Dictionary<string, PhysicsModel> models = new Dictionary<string, PhysicsModel>();

		public PhysicsModelManager()
		{
		}

		public static void Init()
		{
			System.Diagnostics.Trace.Assert(instance == null);
			instance = new PhysicsModelManager();
		}

		public static void Shutdown()
		{
			if (instance != null)
			{
				instance.DisposeAll();
				instance = null;
			}
		}

		public static PhysicsModelManager Instance
		{
			get { return instance; }
		}

		public PhysicsModel Load(string name)
		{
			// Lower-casing and converting slashes make "Models/Box.physics" and
			// "models\box.physics" one cache key.
			name = name.ToLower().Replace('/', '\\');

			//find already loaded
			PhysicsModel result;
			if (models.TryGetValue(name, out result))
				return result;

			//load from file
			TextBlock block = TextBlockUtils.LoadFromVirtualFile(name);
			// A missing file is not cached, so a later call retries the load.
			if (block == null)
				return null;

			result = new PhysicsModel();
			if (!result.Load(block, name))
			{
				// A model that fails to parse is disposed and left out of the cache.
				result.Dispose();
				return null;
			}

			models.Add(name, result);
			return result;
		}

		public void DisposeAll()
		{
			foreach (PhysicsModel model in models.Values)
				model.Dispose();
			models.Clear();
		}

		public void Remove(string name)
		{
			name = name.ToLower().Replace('/', '\\');

			PhysicsModel result;
			if (!models.TryGetValue(name, out result))
				return;
			// The model is disposed before its entry is removed; an unknown name does nothing.
			result.Dispose();

			models.Remove(name);
		}
	}
}
