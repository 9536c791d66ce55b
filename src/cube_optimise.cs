/*
 * Builds textured cube geometry from a texture atlas laid out as a grid of equal cells, each with
 * a one-pixel border on every side. CUBE_SETUP holds one grid layout: it derives each cell's pixel
 * source rectangle and precomputes four UV corners per cell, inset by that border. OptimizedCube
 * keeps a static table of such layouts, and each instance records which cell each of its five
 * faces shows, with -1 meaning the face is left out. Vertices() then turns the centre, half-size
 * and cell ids into a triangle list, reading every UV from the setup's arrays by cell id.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
/// <summary>
/// Cells are numbered row by row, so cell id = column + row * MASTER_TEX_WIDTH, and each cell takes
/// SQUARE_PIXEL_WIDTH + 2 pixels across, counting its border.
/// </summary>
public class CUBE_SETUP
{
 public int SQUARE_PIXEL_WIDTH;
 public int SQUARE_PIXEL_HEIGHT;
 public int MASTER_TEX_WIDTH;
 public int MASTER_TEX_HEIGHT;
 /// <summary>
 /// Width of one cell in normalized texture space; with 10 cells across, each cell spans 0.1 in u.
 /// </summary>
 public float TEX_X_MULT;
 public float TEX_Y_MULT;
 /// <summary>
 /// One border pixel in normalized u, assuming the atlas is MASTER_TEX_WIDTH * (SQUARE_PIXEL_WIDTH
 /// + 2) pixels wide. For 10 cells of 16 pixels that is 1/180, about 0.0056.
 /// </summary>
 public float BORDER_WIDTH;
 public float BORDER_HEIGHT;
 /// <summary>
 /// Per-cell UV corners indexed by cell id; the grid constructor fills them, and Vertices() reads
 /// them directly.
 /// </summary>
 public Vector2[] textureGaucheHaut;
 public Vector2[] textureHautDroite;
 public Vector2[] textureBasGauche;
 public Vector2[] textureDroiteBas;

 /// <summary>
 /// Takes the four corner arrays as given and keeps the array references; they must hold one entry
 /// per cell id that any cube will use.
 /// </summary>
 public CUBE_SETUP(Vector2[] textureGaucheHaut,Vector2[] textureHautDroite,Vector2[] textureBasGauche,Vector2[] textureDroiteBas,int square_pixel_width,int square_pixel_height,int master_tex_width,int master_tex_height)
 {
  SQUARE_PIXEL_WIDTH=square_pixel_width;
  SQUARE_PIXEL_HEIGHT=square_pixel_height;
  MASTER_TEX_WIDTH=master_tex_width;
  MASTER_TEX_HEIGHT=master_tex_height;
  this.TEX_X_MULT=1.0f / MASTER_TEX_WIDTH;
  this.TEX_Y_MULT=1.0f / MASTER_TEX_HEIGHT;
  // The int product is computed first and then divided as float, so a zero width gives an infinite
  // value rather than an exception.
  BORDER_WIDTH=1.0f / (MASTER_TEX_WIDTH*(SQUARE_PIXEL_WIDTH+2));
  BORDER_HEIGHT=1.0f / (MASTER_TEX_HEIGHT*(SQUARE_PIXEL_HEIGHT+2));
  this.textureGaucheHaut=textureGaucheHaut;
  this.textureHautDroite=textureHautDroite;
  this.textureBasGauche=textureBasGauche;
  this.textureDroiteBas=textureDroiteBas;
 }
 //return the idx rectangle for the car.cs

  public Rectangle calculateCidRect(short cid)
  {
 // Example: 16-pixel cells, 100 across, cid 205 gives column 5 and row 2, so left = 1 + 5*18 = 91,
 // top = 1 + 2*18 = 37, and the rectangle is (91, 37, 16, 16).
 int x = cid % MASTER_TEX_WIDTH;
 int y = cid / MASTER_TEX_WIDTH;
 int left = 1 + x * (SQUARE_PIXEL_WIDTH+2);
 int top = 1 + y * (SQUARE_PIXEL_HEIGHT+2);
  return new Rectangle(left, top, SQUARE_PIXEL_WIDTH, SQUARE_PIXEL_HEIGHT);

  }
 /// <summary>
 /// Grid constructor that derives all four UV corner arrays, one entry per cell, from the grid
 /// dimensions alone.
 /// </summary>
 public CUBE_SETUP(int square_pixel_width,int square_pixel_height,int master_tex_width,int master_tex_height)
 {
  SQUARE_PIXEL_WIDTH=square_pixel_width;
  SQUARE_PIXEL_HEIGHT=square_pixel_height;
  MASTER_TEX_WIDTH=master_tex_width;
  MASTER_TEX_HEIGHT=master_tex_height;
  this.TEX_X_MULT=1.0f / MASTER_TEX_WIDTH;
  this.TEX_Y_MULT=1.0f / MASTER_TEX_HEIGHT;
  BORDER_WIDTH=1.0f / (MASTER_TEX_WIDTH*(SQUARE_PIXEL_WIDTH+2));
  BORDER_HEIGHT=1.0f / (MASTER_TEX_HEIGHT*(SQUARE_PIXEL_HEIGHT+2));
  this.textureGaucheHaut=new Vector2[MASTER_TEX_WIDTH*MASTER_TEX_HEIGHT];
  this.textureHautDroite=new Vector2[MASTER_TEX_WIDTH*MASTER_TEX_HEIGHT];
  this.textureBasGauche=new Vector2[MASTER_TEX_WIDTH*MASTER_TEX_HEIGHT];
  this.textureDroiteBas=new Vector2[MASTER_TEX_WIDTH*MASTER_TEX_HEIGHT];
  for(int x=0;x<MASTER_TEX_WIDTH;x++)
   {
   for(int y=0;y<MASTER_TEX_HEIGHT;y++)
    {
	// Same row-major numbering as the rectangle methods, so a cell id picks the same cell in
	// pixels and in UVs.
	int index=x+y*MASTER_TEX_WIDTH;
	// Each corner is moved one border pixel inward on both axes, so sampling never reaches the
	// neighbouring cell. This array holds the right edge with the top v; the next holds the left
	// edge with the top v, then the right edge with the bottom v, then the left edge with the
	// bottom v.
	textureGaucheHaut[index]=new Vector2((x+1) * TEX_X_MULT - BORDER_WIDTH , y*TEX_Y_MULT + BORDER_HEIGHT);
	textureHautDroite[index]=new Vector2(x * TEX_X_MULT + BORDER_WIDTH , y*TEX_Y_MULT+ BORDER_HEIGHT);
	textureBasGauche[index]=new Vector2((x+1) * TEX_X_MULT - BORDER_WIDTH , (y+1)*TEX_Y_MULT - BORDER_HEIGHT);
    textureDroiteBas[index]=new Vector2(x * TEX_X_MULT + BORDER_WIDTH , (y+1)*TEX_Y_MULT - BORDER_HEIGHT);
	}//for y
   }//for x
 }
 //return the idx rectangle for the car.cs
 public Rectangle getPixelBasedCubeSrcRect(int cubeID)
 {
  // Same formula as calculateCidRect, but takes an int id; cubeID 0 gives (1, 1, width, height).
  int x=cubeID % MASTER_TEX_WIDTH;
  int y=cubeID / MASTER_TEX_WIDTH;
  return new Rectangle(x * (SQUARE_PIXEL_WIDTH+2)+1,y* (SQUARE_PIXEL_HEIGHT+2) +1,SQUARE_PIXEL_WIDTH,SQUARE_PIXEL_HEIGHT);
 }
}//end class

//----------------------------------------------------------------------------------
public class CUBE_SETUP_TEXCUBE:CUBE_SETUP
{
 /// <summary>
 /// Adds nothing yet and only forwards to the grid constructor.
 /// </summary>
 public CUBE_SETUP_TEXCUBE( int square_pixel_width,int square_pixel_height,int master_tex_width,int master_tex_height):base(square_pixel_width,square_pixel_height,master_tex_width,master_tex_height)
 {

 }


}

//--------------------------------------------------------------------------------------
public class OptimizedCube {
	 /// <summary>
	 /// Positions in SETUP; each constant must match the order of the array below.
	 /// </summary>
	 public const int SETUPTYPE_GAMECUBE=0;
	 public const int SETUPTYPE_GIRL=1;
	 public const int SETUPTYPE_HERO=2;
	 public const int SETUPTYPE_GIRLCUBEHEAD=3;
	 public const int SETUPTYPE_GIRL3D=4;

    /// <summary>
    /// All five layouts, including the 150 by 1000 grid, fill their corner arrays when this class
    /// is first used. A 1 by 1 grid describes one cell that covers the whole texture, minus the
    /// border.
    /// </summary>
    public static CUBE_SETUP[] SETUP=new CUBE_SETUP[]{
	                                           new CUBE_SETUP_TEXCUBE(16,16,100,55),//gamecube
                                               new CUBE_SETUP(1534,2046,1,1),//girl
											                            new CUBE_SETUP(16,16,10,10),//hero
																		new CUBE_SETUP(1534,2046,10,5),//girlcubehead
                                               new CUBE_SETUP(1,1,150,1000)//girl3d dummy value
											   };
	
	/// <summary>
	/// Triangle counts for the front face and the four other faces, fixed by which indices were not
	/// -1 at construction.
	/// </summary>
	public int nbTrianglesFront;
	public int nbVerticesFront;
	public int nbTrianglesOther;
	public int nbVerticesOther;

	public Vector3 Size;
	public Vector3 Position;
    public CUBE_SETUP setup;
	public short idxFront;
	public short idxLeft;
	public short idxTop;
	public short idxRight;
	public short idxBottom;

	/// <summary>
	/// The same setup object can be shared by many cubes, and each face index must be a valid cell
	/// id in it or -1.
	/// </summary>
	public OptimizedCube(CUBE_SETUP lesetup,Vector3 size,Vector3 position,short idxFront,short idxLeft,short idxTop,short idxRight,short idxBottom)
	{
     setup=lesetup;
	    Size=size;
		// Stores the centre: the cube spans from position to position + 2*size, so position
		// (0,0,0) with size (1,1,1) gives centre (1,1,1) and corners from 0 to 2.
		Position=new Vector3(position.X+size.X,position.Y+size.Y,position.Z+size.Z);
        this.idxFront=idxFront;
		this.idxLeft=idxLeft;
		this.idxTop=idxTop;
		this.idxRight=idxRight;
		this.idxBottom=idxBottom;
	nbTrianglesOther=0;
	nbTrianglesFront=0;

	// -1 leaves a face out; each face that is present adds two triangles.
	if(idxFront!=-1)
	{
     nbTrianglesFront+=2;
	}
	if(idxLeft!=-1)
	{
		nbTrianglesOther+=2;
	}
	if(idxTop!=-1)
	{
		nbTrianglesOther+=2;
	}
	if(idxRight!=-1)
	{
	 nbTrianglesOther+=2;
	}
	if(idxBottom!=-1)
	{
		nbTrianglesOther+=2;
	}
		// Holds the vertex count for all faces together, at three vertices per triangle, and sizes
		// the array built by Vertices(). With all five faces present it is 30.
		nbVerticesFront=nbTrianglesFront*3+nbTrianglesOther*3;
	}

	 /// <summary>
	 /// Corners of a cube from -1 to 1 on each axis; the front corners have z = -1.
	 /// </summary>
	 private static Vector3 identity_topLeftFront  = new Vector3(-1,1,-1);
	 private static Vector3 identity_topLeftBack  = new Vector3(-1,1,1);
	 private static Vector3 identity_topRightFront  = new Vector3(1,1,-1);
	 private static Vector3 identity_topRightBack  = new Vector3(1,1,1);
	 private static Vector3 identity_btmLeftFront  = new Vector3(-1,-1,-1);
	 private static Vector3 identity_btmLeftBack  = new Vector3(-1,-1,1);
	 private static Vector3 identity_btmRightFront  = new Vector3(1,-1,-1);
	 private static Vector3 identity_btmRightBack  = new Vector3(1,-1,1);

                        
   /// <summary>
   /// The front face points toward -z, matching the z = -1 front corners.
   /// </summary>
   private static Vector3 normalFront   = new Vector3( 0, 0,-1);
   private static Vector3 normalBack    = new Vector3( 0, 0, 1);
   private static Vector3 normalTop     = new Vector3( 0, 1, 0);
   private static Vector3 normalBottom  = new Vector3( 0,-1, 0);
   private static Vector3 normalLeft    = new Vector3(-1, 0, 0);
   private static Vector3 normalRight   = new Vector3( 1, 0, 0);

	 /// <summary>
	 /// The triangle counts are not recomputed here, so a new id must keep the face present or
	 /// absent as before. Replacing -1 with an id makes Vertices() write past its array, and
	 /// replacing an id with -1 leaves default vertices at the end.
	 /// </summary>
	 public void ChangeCubeIDFront(short newCubeID)
	 {
		idxFront=newCubeID;
	}
	 public void ChangeCubeIDLeft(short newCubeID)
	 {
		idxLeft=newCubeID;
	}
	 public void ChangeCubeIDTop(short newCubeID)
	 {
		idxTop=newCubeID;
	}
	 public void ChangeCubeIDRight(short newCubeID)
	 {
		idxRight=newCubeID;
	}

	 public void ChangeCubeIDBottom(short newCubeID)
	 {
		idxBottom=newCubeID;
	}


	// return the verties for input into a 3D triangle list
	public VertexPositionNormalTexture[] Vertices() {
        // Each corner is centre + unit corner * Size, so Size is a half-extent on each axis.
        VertexPositionNormalTexture[] returnValue=new VertexPositionNormalTexture[nbVerticesFront] ;
	  Vector3 topLeftFront=new Vector3(Position.X + identity_topLeftFront.X * Size.X,
				Position.Y+identity_topLeftFront.Y * Size.Y,
				Position.Z+identity_topLeftFront.Z * Size.Z);
	  Vector3 topLeftBack=new Vector3(Position.X+ identity_topLeftBack.X * Size.X,
				Position.Y+identity_topLeftBack.Y * Size.Y,
				Position.Z+identity_topLeftBack.Z * Size.Z);
	  Vector3 topRightFront=new Vector3(Position.X+identity_topRightFront.X * Size.X,
				Position.Y+identity_topRightFront.Y * Size.Y,
				Position.Z +identity_topRightFront.Z * Size.Z);
	  Vector3 topRightBack=new Vector3(Position.X + identity_topRightBack.X * Size.X,
				Position.Y+ identity_topRightBack.Y * Size.Y,
				Position.Z+ identity_topRightBack.Z * Size.Z);
	  Vector3 btmLeftFront=new Vector3(Position.X + identity_btmLeftFront.X * Size.X,
				Position.Y+ identity_btmLeftFront.Y * Size.Y,
				Position.Z+ identity_btmLeftFront.Z * Size.Z);
	  Vector3 btmLeftBack=new Vector3(Position.X + identity_btmLeftBack.X * Size.X,
				Position.Y + identity_btmLeftBack.Y * Size.Y,
				Position.Z+ identity_btmLeftBack.Z * Size.Z);
	  Vector3 btmRightFront=new Vector3(Position.X + identity_btmRightFront.X * Size.X,
					Position.Y+ identity_btmRightFront.Y * Size.Y,
					Position.Z+ identity_btmRightFront.Z * Size.Z);
	  Vector3 btmRightBack=new Vector3(Position.X+ identity_btmRightBack.X * Size.X,
					Position.Y+ identity_btmRightBack.Y * Size.Y,
					Position.Z+ identity_btmRightBack.Z * Size.Z);
	

		// The faces are written in a fixed order (front, top, bottom, left, right), and an absent
		// face is skipped, so later faces move forward in the array.
		int index = 0;

		// Front
		if (idxFront != -1)
		{
         	// Triangle 1
			returnValue[index++] =new VertexPositionNormalTexture  (topLeftFront,normalFront,setup. textureGaucheHaut[idxFront]);
			// The front face's diagonal runs from bottom-left to top-right. The corner at x = -1
			// takes the cell's right-edge u and the corner at x = +1 takes its left-edge u.
			returnValue[index++] =new VertexPositionNormalTexture (btmLeftFront,normalFront,setup. textureBasGauche[idxFront]);
			returnValue[index++] =new VertexPositionNormalTexture (topRightFront,normalFront,setup. textureHautDroite[idxFront]);

			// Triangle 2					                            	
			returnValue[index++] =new VertexPositionNormalTexture (btmLeftFront,normalFront,setup. textureBasGauche[idxFront]);
			returnValue[index++] =new VertexPositionNormalTexture (btmRightFront,normalFront,setup. textureDroiteBas[idxFront]);
			returnValue[index++] =new VertexPositionNormalTexture (topRightFront,normalFront,setup. textureHautDroite[idxFront]);
		}

		// Top
		if (idxTop != -1)
		{
			
			// Triangle 1	                               
			returnValue[index++] =new VertexPositionNormalTexture (topLeftFront,normalTop,setup. textureBasGauche[idxTop]);
			// The top face's diagonal runs from left-front to right-back, and the front edge maps
			// to the bottom of the cell.
			returnValue[index++] =new VertexPositionNormalTexture (topRightBack,normalTop,setup. textureHautDroite[idxTop]);
			returnValue[index++] =new VertexPositionNormalTexture (topLeftBack,normalTop ,setup. textureGaucheHaut[idxTop]);
	
			// Triangle 2		                               
			returnValue[index++] =new VertexPositionNormalTexture (topLeftFront,normalTop ,setup. textureBasGauche[idxTop]);
			returnValue[index++] =new VertexPositionNormalTexture (topRightFront,normalTop,setup. textureDroiteBas[idxTop]);
			returnValue[index++] =new VertexPositionNormalTexture (topRightBack,normalTop,setup. textureHautDroite[idxTop]);
		
		}

		// Bottom                                                      
		if (idxBottom != -1)
		{
            
			// Triangle 1	                          
			returnValue[index++] =new VertexPositionNormalTexture (btmLeftFront,normalBottom, setup.textureGaucheHaut[idxBottom]);
			// The bottom face's diagonal runs from left-front to right-back, and the front edge
			// maps to the top of the cell.
			returnValue[index++] =new VertexPositionNormalTexture (btmLeftBack, normalBottom, setup.textureBasGauche[idxBottom]);
			returnValue[index++] =new VertexPositionNormalTexture (btmRightBack,normalBottom, setup.textureDroiteBas[idxBottom]);

			// Triangle 2		                				             
			returnValue[index++] =new VertexPositionNormalTexture (btmLeftFront, normalBottom ,setup.textureGaucheHaut[idxBottom]);
			returnValue[index++] =new VertexPositionNormalTexture (btmRightBack,normalBottom ,setup.textureDroiteBas[idxBottom]);
			returnValue[index++] =new VertexPositionNormalTexture  (btmRightFront,normalBottom,setup.textureHautDroite[idxBottom]);
		}


		// Left
		if (idxLeft != -1)
		{
		
			// Triangle 1	                         
			returnValue[index++] =new VertexPositionNormalTexture (topLeftFront, normalLeft, setup.textureHautDroite[idxLeft]);
			// On the left face, the front edge takes the cell's left-edge u and the back edge
			// takes its right-edge u.
			returnValue[index++] =new VertexPositionNormalTexture    (btmLeftBack,normalLeft ,setup.textureBasGauche[idxLeft]);
			returnValue[index++] =new VertexPositionNormalTexture    (btmLeftFront,normalLeft ,setup.textureDroiteBas[idxLeft]);

			// Triangle 2		
			returnValue[index++] =new VertexPositionNormalTexture (topLeftBack, normalLeft, setup.textureGaucheHaut[idxLeft]);
			returnValue[index++] =new VertexPositionNormalTexture (btmLeftBack,normalLeft ,setup.textureBasGauche[idxLeft]);
			returnValue[index++] =new VertexPositionNormalTexture (topLeftFront,normalLeft ,setup.textureHautDroite[idxLeft]);
		}

		// Right
		if (idxRight  != -1)
		{
			// Triangle 1	                        
			returnValue[index++] =new VertexPositionNormalTexture (topRightFront, normalRight, setup.textureGaucheHaut[idxRight]);
			// On the right face, the front edge takes the cell's right-edge u and the back edge
			// takes its left-edge u.
			returnValue[index++] =new VertexPositionNormalTexture (btmRightFront,normalRight ,setup.textureBasGauche[idxRight]);
			returnValue[index++] =new VertexPositionNormalTexture (btmRightBack, normalRight ,setup.textureDroiteBas[idxRight]);

			// Triangle 2		                         
			returnValue[index++] =new VertexPositionNormalTexture (topRightBack,normalRight,setup.textureHautDroite[idxRight]);
			returnValue[index++] =new VertexPositionNormalTexture (topRightFront,normalRight,setup.textureGaucheHaut[idxRight]);
			returnValue[index++] =new VertexPositionNormalTexture (btmRightBack, normalRight ,setup.textureDroiteBas[idxRight]);
		}

		// The array is filled exactly when the face indices kept the presence they had at
		// construction.
		return returnValue;
	}

}//end class
