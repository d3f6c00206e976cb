using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Linq;
using System.IO;
using System.Globalization;

namespace Hideout {
	/// <summary>
	/// An NBHood is where the player moves around, game objects are in that
	/// layout such as powerup locations, hiding places, etc.
	/// </summary>
	public class NBHood : LoadableComponent {
		// This is the dictionary of strings which contains
		// all the file paths per Neighbourhood that one can create.
		Dictionary<NBHoodType, string> nbHoodFilePaths;

		/// <summary>
		/// One spot where a kid may hide, with its yaw in radians.
		/// </summary>
		public struct HidingPlace {
			public Vector3 position;	// The position of where a kid could hide (if it's not occupied).
			public float orientation;	// The orientation that they would be placed in if they are in this hiding place.
		}

		public struct PowerupLocation {
			public Vector3 position;	// The location where a powerup could be placed.
		}
		
		/// <summary>
		/// Values are used as keys in nbHoodFilePaths, and the Level cases in LoadContent depend on
		/// an entry being present there.
		/// </summary>
		public enum NBHoodType
		{
			// >>>>>> If you add to the enumeration, you NEED to add to the <<<<<<<
			// >>>>>> Nbhoodfilepaths dictionary in the NBHood constructor <<<<<<
			Demo,
			Level1,
			Level2,
			LENGTH	// Keep this at the end.
		}

		private NBHoodType nbHoodType;	// The current type of the NBHood.
		private Camera camera;			// The camera that this NBHood is up against.
		private DrawableModel skybox;

		private float minX;
		private float maxX;
		private float minZ;
		private float maxZ;
		private int maxNumKids;			// The maximum number of kids you could have wandering around in this NBHood.

		private Vector3 startPosition;	// The start position of the player in this neighbourhood.
		private float startOrientation;

		List<GameObject> environment;
		List<PowerupLocation> powerupLocations;
		List<HidingPlace> hidingPlaces;
		#region Properties
		/// <summary>
		/// MinX determines the leftmost boundary of the neighbourhood
		/// (which can be just what the player sees or loaded GameObjects
		/// depending on how it is instantiated).
		/// </summary>
		public float MinX {
			get { return minX; }
			set { minX = value; }
		}

		/// <summary>
		/// MaxX determines the rightmost boundary of the neighbourhood
		/// (which can be just what the player sees or loaded GameObjects
		/// depending on how it is instantiated).
		/// </summary>
		public float MaxX {
			get { return maxX; }
			set { maxX = value; }
		}

		/// <summary>
		/// MinZ determines the minimum boundary of the neighbourhood
		/// (which can be just what the player sees or loaded GameObjects
		/// depending on how it is instantiated).
		/// </summary>
		public float MinZ {
			get { return minZ; }
			set { minZ = value; }
		}

		/// <summary>
		/// MaxZ determines the maximum boundary of the neighbourhood
		/// (which can be just what the player sees or loaded GameObjects
		/// depending on how it is instantiated).
		/// </summary>
		public float MaxZ {
			get { return maxZ; }
			set { maxZ = value; }
		}

		/// <summary>
		/// Maximum number of kids that can be in this NBHood at a time.
		/// Mostly for cluster effect.
		/// </summary>
		public int MaxNumKids {
			get { return maxNumKids; }
			set { maxNumKids = value; }
		}

		/// <summary>
		/// The position that the player will start at when they enter
		/// this given neighbourhood.
		/// </summary>
		public Vector3 StartPosition {
			get { return startPosition; }
			set { startPosition = value; }
		}

		/// <summary>
		/// The orientation that the player will start at when they enter
		/// this given neighbourhood.
		/// </summary>
		public float StartOrientation {
			get { return startOrientation; }
			set { startOrientation = value; }
		}

		public List<GameObject> Environment {
			get { return environment; }
			set { environment = value; }
		}

		public List<PowerupLocation> PowerupLocations {
			get { return powerupLocations; }
			set { powerupLocations = value; }
		}

		public List<HidingPlace> HidingPlaces {
			get { return hidingPlaces; }
			set { hidingPlaces = value; }
		}
		#endregion
		

		public NBHood(Core core, Camera camera, NBHoodType nbHoodType) : base(core) {
			// Set the type of neighbourhood that we wish to load
			// into this NBHood.
			this.nbHoodType = nbHoodType;
			// There is a camera connected by this NBHood to tell
			// where the player is through the camera.
			this.camera = camera;
			
			// setup the dictionary to link a NBHoodtype to the actual file path.
			nbHoodFilePaths = new Dictionary<NBHoodType,string>();
			// This is the list of actual files that can be loaded in the game and
			// mapped from the NBHoodType.
			nbHoodFilePaths.Add(NBHoodType.Level1, "Content\\Maps\\AlphaTest.xml".Replace('\\', Path.DirectorySeparatorChar));

			//setup the skybox of our scene
			skybox = new DrawableModel(core, core.Content.Load<Model>("Models\\Other\\skybox"), Models.ModelType.otr_skybox);
		}

		public override void Initialize() {
			base.Initialize();
		}

		protected override void LoadContent() {
			base.LoadContent();
			// This is the list of GameObjects (both Transient and Environment ones).
			environment = new List<GameObject>();
			// The list of locations where powerups can be placed at random.
			powerupLocations = new List<NBHood.PowerupLocation>();
			// A list of locations which kids can hide in.
			hidingPlaces = new List<HidingPlace>();
			// Put all NBHood load/create functions here.
			switch(nbHoodType) {
				// Demo places every model at the origin with fixed bounds and needs no map file.
				case NBHoodType.Demo:
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_fence, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_BirdFeeder, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_candy, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_hedgeShort, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_hedgeTall, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_house, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_juice, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_mailBox, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_tape, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_Tree, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_treeSwing, Vector3.Zero, 0));
					environment.Add(new EnvironmentObject(core, Models.ModelType.fsd_grass, Vector3.Zero, 0));

					maxX = 100;
					minX = -100;
					maxZ = 100;
					minZ = -100;
					MaxNumKids = 10;

					startPosition = new Vector3(20, 0, 3);
					startOrientation = 0;
					break;
				case NBHoodType.Level1:
					SetupNBHood(nbHoodType);
					break;
			} // END Switch
		} // END LoadContent()

		private string GetFileName(NBHoodType nbHoodType) {
			// A missing file is reported as ArgumentOutOfRangeException, with a hint about where
			// the Maps folder belongs.
			if(File.Exists(nbHoodFilePaths[nbHoodType])) {
				return nbHoodFilePaths[nbHoodType];
			} else {
				throw new ArgumentOutOfRangeException("This neighbourhood does not exist. Please make sure the Maps folder with the XML files is placed in the Content folder.");
			}
		}

		private void SetupNBHood(NBHoodType nbHoodType) {
			// This is the NBHood XML file loaded into the game.
			XElement nbHoodXML = XElement.Load(GetFileName(nbHoodType));
			// This sets up the min/max of the NBHood area.
			maxX = float.Parse((string)nbHoodXML.Element("MapArea").Element("maxX"), CultureInfo.InvariantCulture);
			minX = float.Parse((string)nbHoodXML.Element("MapArea").Element("minX"), CultureInfo.InvariantCulture);
			maxZ = float.Parse((string)nbHoodXML.Element("MapArea").Element("maxZ"), CultureInfo.InvariantCulture);
			minZ = float.Parse((string)nbHoodXML.Element("MapArea").Element("minZ"), CultureInfo.InvariantCulture);

			// This sets up the placement of the player in the neighbourhood.
			startPosition = CreateTranslation((string)nbHoodXML.Element("PlayerStart").Element("trans"));
			startOrientation = float.Parse((string)nbHoodXML.Element("PlayerStart").Element("rot"), CultureInfo.InvariantCulture);
			// Map files store degrees, and the game uses radians, so 90 becomes about 1.571.
			startOrientation = MathHelper.ToRadians(startOrientation);

			// This builds the terrain into the NBHood area.
			Models.ModelType terrainType = GetModelTypeFromString("env_"+(string)nbHoodXML.Element("Terrain"));
			//NON-COLLIDABLE
			EnvironmentObject terrain = new EnvironmentObject(core, terrainType, Vector3.Zero,0);
			// The terrain is the ground itself, so it is kept out of collision tests.
			terrain.IsCollidable = false;
			environment.Add(terrain);

			// This sets up the locations where powerups could be placed.
			foreach(XElement element in nbHoodXML.Element("Powerups").Elements()) {
				PowerupLocation powerupLocation = new PowerupLocation();		
				powerupLocation.position = CreateTranslation((string)element.Element("trans"));
				PowerupLocations.Add(powerupLocation);
			}

			// Find out what this NBHoods max num of kids is by counting the HidingPlaces.
			maxNumKids = 0;
			// This sets up the HidingPlaces (kidpositions) selected on the level editor.
			foreach(XElement element in nbHoodXML.Element("HidingPlaces").Elements()) {
				maxNumKids++;
				HidingPlace hidingPlace = new HidingPlace();
				hidingPlace.position = CreateTranslation((string)element.Element("trans"));
				hidingPlace.orientation = float.Parse((string)element.Element("rot"), CultureInfo.InvariantCulture);
				hidingPlace.orientation = MathHelper.ToRadians(hidingPlace.orientation);
				hidingPlaces.Add(hidingPlace);
			}

			foreach(XElement element in nbHoodXML.Element("Environment").Elements()) {

				Vector3 modelTranslation = CreateTranslation((string)element.Element("trans"));

				float modelRotation = float.Parse((string)element.Element("rot"), CultureInfo.InvariantCulture);
				
				modelRotation = MathHelper.ToRadians(modelRotation);

				Models.ModelType modelType = GetModelTypeFromString("env_" + (string)element.Element("name"));

				EnvironmentObject curObj = new EnvironmentObject(core, modelType, modelTranslation, modelRotation);
				// Any model listed in NonCollidableModels is made non-collidable; all others keep
				// the default.
				for (int i = 0; i < Models.NonCollidableModels.Length; ++i) {
					if (modelType == Models.NonCollidableModels[i]) {
						curObj.IsCollidable = false;
					}
				}
				environment.Add(curObj);

			} // END foreach
		} // END SetupNBHood

		/// <summary>
		/// Parses "x,z" into a vector with Y = 0. Each half falls back to 0 if it fails, so "5,abc"
		/// gives (5,0,0). Without a comma, IndexOf gives -1 and both halves become 0.
		/// </summary>
		private Vector3 CreateTranslation(string translation) {
			// Find the comma split to extract x and z.
			int commaIndex = translation.IndexOf(',');
			Vector3 finalTranslation = Vector3.Zero;
			float ttx;
			try {
				ttx = float.Parse(translation.Substring(0,commaIndex), CultureInfo.InvariantCulture);
			} catch(Exception) {
				ttx = 0;
			}
			float ttz;
			try {
				ttz = float.Parse(translation.Substring(commaIndex+1), CultureInfo.InvariantCulture);
			} catch(Exception) {
				ttz = 0;
			}
			finalTranslation.X = ttx;
			finalTranslation.Z = ttz;
			return finalTranslation;
		}

		private Models.ModelType GetModelTypeFromString(string strModelType) {
			// Tries only the first 48 enum values by name. A name outside that range, or with
			// different case, throws.
			for(int i = 0; i < (int)Models.ModelType.LENGTH; ++i) {
				Models.ModelType mod = (Models.ModelType)i;
				string modelTypeInLoop = mod.ToString();
				if(modelTypeInLoop == strModelType) {
					return mod;
				}
			}
			throw new ArgumentOutOfRangeException("XMLModelType","Can't find the model type (" +
				strModelType + ") that you are looking for in the enumeration...");
		}

		public override void Update(GameTime gameTime) {
			foreach(GameObject gameObject in environment) {
				gameObject.Update(gameTime);
			}
			base.Update(gameTime);
		}
		
		public override void Draw(GameTime gameTime) {
			// This makes sure the back of the skybox is facing us, and
			// *that* the skybox is drawn directly behind us even if we
			// are moving towards the skybox's vertices.
			skybox.Draw(Matrix.Identity, camera, 1.0f, skybox.DrawingBoundingBox.Max,
				skybox.DrawingBoundingBox.Min);
			// this is how a model is rendered to the screen
			foreach(GameObject gameObject in environment) {
				gameObject.Draw(camera);
			}			
			base.Draw(gameTime);
		}

		protected override void Dispose(bool disposing) {
			// The lists are cleared but the objects in them are not disposed here.
			environment.Clear();
			hidingPlaces.Clear();
			powerupLocations.Clear();
			base.Dispose(disposing);
		}
	} // END Level Class
} // END Hideout
