/*
 * Runs a fixed-size pool of world-space debris quads and draws all of them as one mesh.
 * FigQuadDebrisObj holds each particle's motion state plus values copied from a FigQuadDebrisType
 * when it spawns. The manager sizes its arrays in SetMaxLimit from Start and spawns through
 * AddQuadDebrisAtPosWithType, which pops slots from a free-slot stack. PumpUpdate moves, bounces,
 * sways, ages and wraps each live particle, writes its four corners into a shared vertex array and
 * uploads that array to the mesh. Slot j of debrisList always owns vertices 4j to 4j+3 and
 * triangle indices 6j to 6j+5.
 */
using UnityEngine;

[System.Serializable]
public class FigQuadDebrisObj
{
    /// <summary>
    /// isAlive marks a pool slot as in use. inited marks that the slot's colour has been written
    /// into the mesh colour array since its last spawn, and ResetToDefaults clears it.
    /// </summary>
    public bool isAlive = false;
    public bool inited = false;

    // dynamic vars
    public Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
    public float rot = 0.0f;
    public float scale = 0.0f;
    public float gravity = 0.0f;
    public float vX = 0.0f;
    public float vY = 0.0f;
    public float life = 0.0f;
    /// <summary>
    /// cSin is the sway phase in degrees, kept between 0 and 360. bounceNum counts floor hits, and
    /// only the first hit can shorten maxLife. killSway stops the sway after the first bounce.
    /// </summary>
    public float cSin = 0.0f;
    public int bounceNum = 0;
    public bool killSway = false;
    public bool setColor = false;

    // values from type;
    public string name;
    public Color color;
    public float maxLife;
    public float spinSpeed;
    public float bounciness;
    public float bounceFriction;
    public float lifeAfterBounce;
    public float gravityMax;
    public float gravityAccel;
    public float sinSwaySpeed;
    public float sinSwayWidth;
    public bool endScale;
    public bool endAlpha;

    /// <summary>
    /// Copies a type's settings into this debris. The start colour, scale, velocities, maxLife and
    /// sway values come from Value() calls made for each debris separately; the rest are copied as
    /// plain numbers. Position is left alone, so callers set it themselves.
    /// </summary>
    public void SetFromType(FigQuadDebrisType inType)
    {
        name = inType.name;
        color = inType.startColor.Value();
        scale = inType.startScale.Value();
        vX = inType.startVx.Value();
        vY = inType.startVy.Value();

        maxLife = inType.maxLife.Value();
        spinSpeed = inType.spinSpeed;
        bounciness = inType.bounciness;
        bounceFriction = inType.bounceFriction;
        lifeAfterBounce = inType.lifeAfterBounce;
        gravityMax = inType.gravityMax;
        gravityAccel = inType.gravityAccel;
        sinSwaySpeed = inType.sinSwaySpeed.Value();
        sinSwayWidth = inType.sinSwayWidth.Value();
        endScale = inType.endScale;
        endAlpha = inType.endAlpha;

        // A random start phase keeps the debris from one burst from swaying in step.
        cSin = 360.0f * Random.value;
    }

    /// <summary>
    /// Clears only the per-flight state. Type-derived fields such as scale, colour and maxLife keep
    /// their old values until SetFromType overwrites them, so a reused slot needs SetFromType
    /// before its next update.
    /// </summary>
    public void ResetToDefaults()
    {
        inited = false;
        vX = 0.0f;
        vY = 0.0f;
        rot = 0.0f;
        life = 0.0f;
        gravity = 0.0f;
        position = new Vector3(0.0f, 0.0f, 0.0f);
        killSway = false;
        cSin = 0.0f;
        bounceNum = 0;
    }
}




public class FigQuadDebrisManager : FigPumpObject
{
    [SerializeField]
    public Material quadMat;
    [SerializeField]
    public string debrisMaxQualityValueName;
    [SerializeField]
    public Transform tempTransform;
    [SerializeField]
    public bool useTempTransform;
    [SerializeField]
    public bool testMode = false;
    [SerializeField]
    public string testSystemName;
    [SerializeField]
    public int testEmitCount;
    [SerializeField]
    public Transform testTransform;
    [SerializeField]
    public Transform camTrans;
    private FigGame figGame;

    /// <summary>
    /// With usePingPongHack, two meshes take turns each update and are fully re-uploaded. Otherwise
    /// one mesh is kept and its triangles are uploaded only once.
    /// </summary>
    protected Mesh mesh;
    public bool usePingPongHack = true;
    protected Mesh meshPing;
    protected Mesh meshPong;
    protected MeshFilter meshFilter;
    protected MeshRenderer meshRenderer;
    /// <summary>
    /// vertices and colors hold four entries per pool slot and triIndices holds six. All debris
    /// share these arrays, and they are pushed to the mesh whole.
    /// </summary>
    protected Vector3[] vertices;
    protected int[] triIndices;
    protected Color[] colors;
    protected bool initedTriIndices = false;
    /// <summary>
    /// ping chooses which of the two meshes is swapped in on the next update.
    /// </summary>
    bool ping = true;

    public static FigQuadDebrisManager instance = null;

    [SerializeField]
    public FigQuadDebrisType[] debrisTypes;

    [SerializeField]
    public FigQuadDebrisObj[] debrisList;
    /// <summary>
    /// debrisFreeSlotList is a stack of free slot indices whose top is at freeSlotCount - 1.
    /// AddQuadDebris pops from it and SetQuadDebrisFreeSlotWithID pushes onto it.
    /// </summary>
    int[] debrisFreeSlotList;
    int freeSlotCount;

    /// <summary>
    /// debrisCount is the number of live debris. PumpUpdate skips all work while it is zero, unless
    /// testMode is on.
    /// </summary>
    public int debrisCount = 0;
    /// <summary>
    /// quadDebrisMax is the pool size. Start may replace it from a quality variable before
    /// SetMaxLimit allocates the arrays.
    /// </summary>
    public int quadDebrisMax = 300;

    void Awake()
    {
        gameObject.AddComponent("MeshFilter");
        gameObject.AddComponent("MeshRenderer");
        meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));
        meshRenderer = (MeshRenderer)GetComponent(typeof(MeshRenderer));
        meshRenderer.renderer.material = quadMat;
        meshRenderer.sortingLayerName = "FXBelowWojira";


        // meshPing goes into the filter first; PumpUpdate then switches between the two meshes on
        // every call.
        if (usePingPongHack)
        {
            meshPing = new Mesh();
            meshPong = new Mesh();
            meshFilter.mesh = meshPing;
            mesh = meshFilter.mesh;
        }
        else
        {
            mesh = meshFilter.mesh;
        }

        transform.rotation = Quaternion.identity; // no rotation, or they will rotate with the emitter (we are using world coordinates in this class)

        instance = this;
    }

    public void OnDestroy()
    {
        instance = null;
    }



    /// <summary>
    /// Allocates the pool and mesh arrays for quadDebrisMax slots, replacing any existing debris.
    /// Every slot starts on the free stack, so the first pop returns slot quadDebrisMax - 1. With
    /// 300 slots this gives 1200 vertices and 1800 triangle indices.
    /// </summary>
    public void SetMaxLimit()
    {
        debrisFreeSlotList = new int[quadDebrisMax];
        debrisList = new FigQuadDebrisObj[quadDebrisMax];
        vertices = new Vector3[quadDebrisMax * 4];
        colors = new Color[quadDebrisMax * 4];

        triIndices = new int[quadDebrisMax * 6]; // each quad is made out of 2 triangles. thats why for one quad you need 6 indices in the tri array;

        for (int i = 0; i < quadDebrisMax; i++)
        {
            debrisFreeSlotList[i] = i;
            freeSlotCount = quadDebrisMax;
            debrisList[i] = new FigQuadDebrisObj();
            debrisList[i].ResetToDefaults();
            debrisList[i].isAlive = false;

            // With all four corners at the origin, the quad has zero area, so unused slots draw
            // nothing.
            vertices[i * 4] = Vector3.zero;
            vertices[i * 4 + 1] = Vector3.zero;
            vertices[i * 4 + 2] = Vector3.zero;
            vertices[i * 4 + 3] = Vector3.zero;

            // Corners 0 and 2 are opposite each other, as are 1 and 3. Triangles 0-1-3 and 3-1-2
            // share the 1-3 diagonal and together cover the quad. Both paths in PumpUpdate write
            // the corners in that order around the quad.
            triIndices[i * 6] = i * 4;
            triIndices[i * 6 + 1] = i * 4 + 1;
            triIndices[i * 6 + 2] = i * 4 + 3;

            triIndices[i * 6 + 3] = i * 4 + 3;
            triIndices[i * 6 + 4] = i * 4 + 1;
            triIndices[i * 6 + 5] = i * 4 + 2;
        }
    }

    public void Start()
    {
        figGame = FigGame.instance;
        PumpRegister(UpdateType.Update, 5); // lower priority then camera

        // When a quality variable name is set, it replaces the inspector pool size. This reads
        // FigQualityManager.instance, which that manager's Awake sets before Start runs.
        if (debrisMaxQualityValueName != string.Empty)
        {
            quadDebrisMax = FigQualityManager.instance.GetVar(debrisMaxQualityValueName).Int();
        }

        SetMaxLimit();
    }

    /// <summary>
    /// Spawns up to inCount debris of the named type at inPos. The first type whose name matches is
    /// used, and an unknown name logs a message and spawns nothing. Once the pool runs out, the
    /// rest of the count is dropped, because AddQuadDebris returns null.
    /// </summary>
    public void AddQuadDebrisAtPosWithType(Vector3 inPos, int inCount, string inType)
    {
        FigQuadDebrisType debrisType = null;

        foreach (FigQuadDebrisType item in debrisTypes)
        {
            if (item.name == inType)
            {
                debrisType = item;
                break;
            }
        }

        if (debrisType == null)
        {
            Debug.Log("Attempting to add quad debris with unknown type: " + inType);
            return;
        }

        for (int i = 0; i < inCount; i++)
        {
            FigQuadDebrisObj debris = AddQuadDebris();
            if (debris != null)
            {
                // Bouncing types given a position below zero start at y = 1 instead. inPos is a
                // local copy, so the lift applies only to the rest of this call.
                if (debrisType.bounciness != 0.0f)
                {
                    if (inPos.y < 0)
                    {
                        inPos.y = 1;
                    }
                }

                // Position is set after AddQuadDebris, because its ResetToDefaults call zeroes it.
                debris.position = inPos;
                debris.SetFromType(debrisType);
            }
        }
    }

    /// <summary>
    /// Pops a free slot, marks it alive, clears its state and adds it to debrisCount. Returns null
    /// when the stack is empty or when the popped slot is still alive.
    /// </summary>
    public FigQuadDebrisObj AddQuadDebris()
    {
        int freeID = 0;
        if (freeSlotCount > 0)
        {
            freeSlotCount--;
            freeID = debrisFreeSlotList[freeSlotCount];
        }
        else
        {
            return null;
        }

        FigQuadDebrisObj d = debrisList[freeID];

        if (d.isAlive == false)
        {
            d.ResetToDefaults();
            d.isAlive = true;

            debrisCount++;

            return d;
        }
        else
        {
            return null;
        }
    }



    /// <summary>
    /// Pushes a slot back onto the free stack. PumpUpdate marks the slot dead before calling this.
    /// </summary>
    public void SetQuadDebrisFreeSlotWithID(int inID)
    {
        debrisFreeSlotList[freeSlotCount] = inID;
        freeSlotCount++;
    }

    /// <summary>
    /// Advances every live debris by one step and rebuilds the mesh. The mesh swap happens before
    /// the early return, so with usePingPongHack the meshes keep alternating even when nothing is
    /// alive. All motion and ageing use speedPercent per call.
    /// </summary>
    public override void PumpUpdate(float deltaTime)
    {
        if (usePingPongHack)
        {
            if (ping)
            {
                meshFilter.mesh = meshPing;
                mesh = meshFilter.mesh;
                ping = false;
            }
            else
            {
                meshFilter.mesh = meshPong;
                mesh = meshFilter.mesh;
                ping = true;
            }
        }
        // no debris and no test emitter - no processing
        if (debrisCount == 0 && !testMode) return;

        float speedPercent = figGame.speedPercent; // applied globally (up here in the manager)



        // mini emitter
        if (testMode)
        {
            // In test mode, testEmitCount debris spawn at the test transform on every update.
            AddQuadDebrisAtPosWithType(testTransform.position, testEmitCount, testSystemName);
        }

        // updateRot lets the temp-transform path skip resetting rotation for consecutive unrotated
        // debris. colorUpdated and inited record whether colours or vertices changed, so the
        // single-mesh path can skip uploads.
        bool updateRot = true;
        float dw = 1;
        float dh = 1;
        bool colorUpdated = false;

        float camX = camTrans.position.x;

        bool inited = false;
        int numUpdated = 0;

        // look over debris objects
        for (int j = 0; j < debrisList.Length; j++)
        {
            if (numUpdated > debrisCount)
            {
                break;
            }

            FigQuadDebrisObj d = debrisList[j];

            if (d.isAlive)
            {
                numUpdated++;

                // init ids
                int i0 = j * 4; // corner
                int i1 = j * 4 + 1; // side corner
                int i2 = j * 4 + 2; // corner
                int i3 = j * 4 + 3; // side corner
                inited = true;

                d.life += speedPercent;

                // Colours are written once per spawn. The comparison skips the four writes when
                // the slot still holds the same colour from an earlier occupant.
                if (!d.inited)
                {
                    int p0 = j * 4; // corner
                    if (colors[p0] != d.color)
                    {
                        int p1 = j * 4 + 1; // side corner
                        int p2 = j * 4 + 2; // corner
                        int p3 = j * 4 + 3; // side corner

                        colors[p0] = d.color;
                        colors[p1] = d.color;
                        colors[p2] = d.color;
                        colors[p3] = d.color;
                        colorUpdated = true;
                    }
                    d.inited = true;
                }


                // integration
                if (d.vX > 0)
                {
                    // Spin direction follows horizontal travel: moving right lowers rot, moving
                    // left raises it, and zero vX leaves rot unchanged.
                    d.rot -= (d.spinSpeed * speedPercent);
                }
                else if (d.vX < 0)
                {
                    d.rot += (d.spinSpeed * speedPercent);
                }

                d.position.x += d.vX * speedPercent;
                d.position.y += d.vY * speedPercent;

                // gravityAccel pulls vY down each step, and gravityMax then caps vY according to
                // its sign. A positive value limits upward speed and a negative one limits
                // downward speed; for example, gravityMax -5 turns vY -6 into -5. Zero disables
                // the cap.
                d.vY -= (d.gravityAccel * speedPercent);

                if (d.gravityMax > 0)
                {
                    if (d.vY > d.gravityMax)
                    {
                        d.vY = d.gravityMax;
                    }
                }
                else if (d.gravityMax < 0)
                {
                    if (d.vY < d.gravityMax)
                    {
                        d.vY = d.gravityMax;
                    }
                }

                // floor bounce
                if (d.bounciness > 0)
                {
                    // A floor hit happens when the centre drops below -scale/2, and the centre is
                    // then snapped back to that height.
                    if (d.position.y < (0 - d.scale / 2f))
                    {
                        d.bounceNum++;

                        // Only the first hit can shorten life. When lifeAfterBounce is above -1,
                        // the debris dies lifeAfterBounce units later: life 30 and lifeAfterBounce
                        // 10 give maxLife 40. A value of -1 or below keeps the type's maxLife.
                        if (d.bounceNum == 1)
                        {
                            if (d.lifeAfterBounce > -1)
                            {
                                d.maxLife = d.life + d.lifeAfterBounce;
                            }
                        }

                        d.position.y = -d.scale / 2f;
                        // Velocity is reflected and damped: vY -4 with bounciness 0.5 becomes 2,
                        // and vX is scaled by bounceFriction. A rebound slower than 0.2 also cuts
                        // vX by a further fifth.
                        d.vY *= -1;
                        d.vY *= d.bounciness;
                        d.vX *= d.bounceFriction;

                        d.killSway = true;
                        if (d.vY < 0.2f)
                        {
                            d.vX *= 0.8f;
                        }
                    }
                }

                // sin sway
                if (!d.killSway)
                {
                    if (d.sinSwaySpeed > 0)
                    {
                        // Sway runs only before the first bounce and while vertical speed is above
                        // 0.1. It offsets x by sin(cSin) times sinSwayWidth, where the constant
                        // converts cSin from degrees to radians for Mathf.Sin.
                        if (Mathf.Abs(d.vY) > 0.1f)
                        {
                            d.cSin += (d.sinSwaySpeed * speedPercent);
                            if (d.cSin > 360)
                            {
                                d.cSin -= 360;
                            }
                            d.position.x += (Mathf.Sin(0.01745329f * d.cSin) * d.sinSwayWidth * speedPercent);
                        }
                    }
                }

                // check if ended and turn off
                if (d.life >= d.maxLife)
                {
                    // On expiry, the corners collapse to the origin so the quad no longer shows.
                    // The slot goes back on the free stack, and numUpdated is rolled back so it
                    // keeps counting only surviving debris.
                    d.isAlive = false;
                    vertices[i0] = Vector3.zero;
                    vertices[i1] = Vector3.zero;
                    vertices[i2] = Vector3.zero;
                    vertices[i3] = Vector3.zero;
                    SetQuadDebrisFreeSlotWithID(j);
                    debrisCount--;
                    numUpdated--;
                    continue;
                }


                // world wrap
                if (d.position.x > 2560)
                {
                    // x is wrapped into the range 0 to 2560 on each step.
                    d.position.x -= 2560;
                }

                if (d.position.x < 0)
                {
                    d.position.x += 2560;
                }

                // Near the seam, debris is shifted onto the camera's side of it: with camX 100,
                // debris at 2500 moves to -60, and with camX 2300, debris at 100 moves to 2660.
                // The shift is stored, so the next step first wraps x back and then shifts it
                // again.
                if (camX <= 560 && d.position.x >= 2000) // sliming over start-end border
                {
                    d.position.x -= 2560;
                }

                if (camX >= 2000 && d.position.x <= 500) // -- || --
                {
                    d.position.x += 2560;
                }

                // convert to unity coords for the mesh
                if (useTempTransform)
                {
                    // The temp transform carries the position, z rotation and uniform scale, and
                    // TransformPoint maps the corners of a unit quad through it into world space.
                    tempTransform.position = d.position;
                    if (d.rot != 0)
                    {
                        tempTransform.rotation = Quaternion.Euler(new Vector3(0, 0, d.rot));
                        updateRot = true;
                    }
                    else
                    {
                        // Rotation is reset to identity only once per run of unrotated debris,
                        // which avoids repeated rotation writes.
                        if (updateRot)
                        {
                            tempTransform.rotation = Quaternion.identity;
                            updateRot = false;
                        }
                    }
                    tempTransform.localScale = new Vector3(d.scale, d.scale, d.scale);

                    // 6 verts needed to describe 2 tris which make 1 quad - 2 unique verts share a position
                    Vector3 pt0 = new Vector3(0 - (dw / 2), dh / 2, 0f);
                    Vector3 pt1 = new Vector3(0 - (dw / 2), 0 - (dh / 2), 0f);
                    Vector3 pt2 = new Vector3(dw / 2, 0 - (dh / 2), 0f);
                    Vector3 pt3 = new Vector3(dw / 2, dh / 2, 0f);

                    // Corners go in as top-left, bottom-left, bottom-right, top-right, matching
                    // the triangle indices from SetMaxLimit.
                    vertices[i0] = tempTransform.TransformPoint(pt0);
                    vertices[i1] = tempTransform.TransformPoint(pt1);
                    vertices[i2] = tempTransform.TransformPoint(pt2);
                    vertices[i3] = tempTransform.TransformPoint(pt3);
                }
                else
                {
                    // add rotation
                    Vector3 center = d.position;
                    // Builds the same quad without the transform, using a half-size of scale/2 on
                    // each axis. Each corner is rotated by rot about the centre with x' = x cos -
                    // y sin and y' = x sin + y cos.
                    float dhx = d.scale / 2.0f;
                    float dhy = dhx;
                    float dhz = dhx;
                    float dhw = dhx;

                    float angle = d.rot * Mathf.Deg2Rad; // degrees to radians

                    float cos = Mathf.Cos(angle);
                    float sin = Mathf.Sin(angle);
                    float x0 = (cos * -dhw) - (sin * -dhy) + center.x;
                    float y0 = (sin * -dhw) + (cos * -dhy) + center.y;
                    float x1 = (cos * dhz) - (sin * -dhy) + center.x;
                    float y1 = (sin * dhz) + (cos * -dhy) + center.y;
                    float x2 = (cos * -dhx) - (sin * dhy) + center.x;
                    float y2 = (sin * -dhx) + (cos * dhy) + center.y;
                    float x3 = (cos * dhx) - (sin * dhy) + center.x;
                    float y3 = (sin * dhx) + (cos * dhy) + center.y;

                    // x2,y2 is the top-left corner and x3,y3 the top-right, so swapping them here
                    // gives bottom-left, bottom-right, top-right, top-left, the order the
                    // triangles expect. Converting from Vector2 leaves z at 0.
                    Vector3 pt0 = new Vector2(x0, y0);
                    Vector3 pt1 = new Vector2(x1, y1);
                    Vector3 pt2 = new Vector2(x3, y3);
                    Vector3 pt3 = new Vector2(x2, y2);

                    vertices[i0] = pt0;
                    vertices[i1] = pt1;
                    vertices[i2] = pt2;
                    vertices[i3] = pt3;
                }
            }
        }

        if (usePingPongHack == false)
        {
            // update mesh
            if (inited)
            {
                // In single-mesh mode, triangles and bounds are uploaded only once, after the
                // first vertex upload. The bounds are a fixed 5000-unit box around the origin
                // rather than computed from the vertices.
                mesh.vertices = vertices;

                if (!initedTriIndices)
                {
                    mesh.triangles = triIndices;
                    initedTriIndices = true;
                    mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 5000);
                }
            }
            if (colorUpdated)
            {
                mesh.colors = colors;
            }
        }
        else
        {
            // The swapped-in mesh gets its vertices, triangles, bounds and colours on every
            // update, since each mesh receives only every second update's data.
            mesh.vertices = vertices;
            mesh.triangles = triIndices;
            initedTriIndices = true;
            mesh.bounds = new Bounds(Vector3.zero, Vector3.one * 5000);

            mesh.colors = colors;
            if (debrisCount == 0)
            {
                (ping ? meshPing : meshPong).vertices = vertices; // the other mesh is swapped in next, with no processing: clear its quads too
            }
        }
    }
}
