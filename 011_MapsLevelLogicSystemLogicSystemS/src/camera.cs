/*
 * Turns a map object to face a point stored as text in its TextUserData, each time the owner's
 * Render event fires. Render parses the text as a Vec3, builds a Z-up facing rotation toward that
 * point, and also writes the resulting angles into Owner.Name.
 */
namespace Maps_Level__LogicSystem_LogicSystemScripts
{
	public class camera : Engine.EntitySystem.LogicSystem.LogicEntityObject
	{
		private Engine.MapSystem.MapObject __ownerEntity;
		
		public camera( Engine.MapSystem.MapObject ownerEntity )	: base( ownerEntity )
		{
			__ownerEntity = ownerEntity;
			ownerEntity.Render += new Engine.MapSystem.MapObject.RenderDelegate( delegate( Engine.MapSystem.MapObject __entity, Engine.Renderer.Camera camera ) 
			{
				if ( Engine.EntitySystem.LogicSystemManager.Instance != null )
				{
					Render( camera );
				}
			} );
		}
		
		public Engine.MapSystem.MapObject Owner
		{
			get
			{
				return __ownerEntity;
			}
		}

		public void Render(Engine.Renderer.Camera camera)
		{
			
			// Without TextUserData the object keeps its current rotation.
			if(Owner.TextUserData != null)
			{	
				Engine.MathEx.Vec3 pos = Engine.MathEx.Vec3.Parse(Owner.TextUserData);
	 			
				// Example: owner at (0,0,0) and target (10,0,0) give dir (1,0,0) after
				// normalizing.
				Engine.MathEx.Vec3 dir = pos - Owner.Position;
			    dir = dir.GetNormalize();
				
				Engine.MathEx.Quat q = Engine.MathEx.Quat.FromDirectionZAxisUp(dir);
				Engine.MathEx.Angles angles = Engine.MathEx.Quat.FromDirectionZAxisUp(dir).ToAngles();
			    Owner.Name = angles.ToString();
			
				Owner.Rotation = q;
			}	
		}
	}
}
