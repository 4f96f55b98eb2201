/*
 * Moves and turns the camera once per frame toward a goal chosen from state on the MainScript
 * component of the same object. During a zoom-out the goal is the level's GroundScript
 * zoomCameraPos. With one player the camera follows a single target inside Y/Z bounds. With
 * several players it goes to a point between the target and zoomCameraPos, weighted by how far
 * players sit from the screen centre. Position moves through Mathf.SmoothDamp with one shared
 * velocity, and rotation blends from mainScript.rot by deltaRot. Awake and Start must run before
 * LateUpdate, and SetOnlyTarget blocks SetTarget for four seconds.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SmoothFollow2D : MonoBehaviour
{
    /// <summary>
    /// Transform being followed; LateUpdate does nothing while it is null, and level 20 can swap it
    /// for the bomb.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Held until SetTmpTarget promotes it through SetTarget, so the four-second lock from
    /// SetOnlyTarget still applies.
    /// </summary>
    public Transform tmpTarget;
    /// <summary>
    /// SmoothDamp time for normal following; the returns toward base Y/Z positions use a fixed 0.2
    /// instead.
    /// </summary>
    public float smoothTime;
    private Transform thisTransform;
    /// <summary>
    /// One velocity per axis shared by every SmoothDamp call across frames; switching goals keeps
    /// the current speed unless ResetVelocity is called.
    /// </summary>
    private Vector3 velocity;
    /// <summary>
    /// Blend factor in 0..1 from mainScript.rot toward the goal rotation; it moves toward delta by
    /// at most Time.deltaTime per frame.
    /// </summary>
    private float deltaRot;
    private float _minZ;
    private float _maxZ;
    private float _minY;
    private float _maxY;
    private MainScript mainScript;
    /// <summary>
    /// Both timestamps start in the past so SetTarget is accepted from the first frame: at
    /// Time.time 0, 0 - (-4) = 4, which is not below 4.
    /// </summary>
    private float timeFromLastTarget;
    private float timeFromOnlyTarget;

    public SmoothFollow2D()
    {
        smoothTime = 0.3f;
    }

    public virtual void Awake()
    {
        // MainScript is read from this same GameObject, so it must sit on the camera object.
        mainScript = (MainScript)transform.gameObject.GetComponent(typeof(MainScript));
        timeFromLastTarget = -0.5f;
        timeFromOnlyTarget = -4f;
    }

    public virtual void Start()
    {
        // LateUpdate reads thisTransform, so Start must have run before the first LateUpdate.
        thisTransform = transform;
    }

    public virtual void SetTmpTarget()
    {
        // Unity's bool conversion is false for both null and destroyed objects.
        if (tmpTarget)
        {
            // Routed through SetTarget, so during the lock the target stays unchanged while
            // tmpTarget is still cleared.
            SetTarget(tmpTarget);
            tmpTarget = null;
        }
        else
        {
            Debug.Log("No TMP target");
        }
    }

    public virtual void SetOnlyTarget(Transform t)
    {
        // Stamping timeFromOnlyTarget makes SetTarget ignore calls for the next four seconds.
        timeFromOnlyTarget = Time.time;
        timeFromLastTarget = Time.time;
        target = t;
        tmpTarget = null;
        Debug.Log(RuntimeServices.op_Addition("target Only = ", t));
    }

    public virtual void SetTarget(Transform t)
    {
        // Example: after SetOnlyTarget at time 10, a SetTarget at 12 is ignored (2 < 4) and one at
        // 14 is accepted.
        if (!(Time.time - timeFromOnlyTarget < 4f))
        {
            target = t;
            timeFromLastTarget = Time.time;
            Debug.Log(RuntimeServices.op_Addition("target normal = ", t));
        }
    }

    /// <summary>
    /// Zeroing velocity stops SmoothDamp carrying old speed into a new goal, and deltaRot 0
    /// restarts the rotation from mainScript.rot.
    /// </summary>
    public virtual void ResetVelocity()
    {
        velocity = Vector3.zero;
        deltaRot = 0;
    }

    public virtual void SetMinZ(float minz)
    {
        _maxZ = minz;
    }

    public virtual void SetMaxZ(float maxz)
    {
        _minZ = maxz;
    }

    public virtual void SetMinY(float miny)
    {
        _minY = miny;
    }

    public virtual void SetMaxY(float maxy)
    {
        _maxY = maxy;
    }

    /// <summary>
    /// Returns a starting camera position and also sets target as a side effect. With one player it
    /// uses xp with Y/Z clamped to the bounds. Otherwise it follows the refreshed empty player and
    /// refines the point with Calculate.
    /// </summary>
    public virtual Vector3 GetFirstPosition(float xp)
    {
        float posX;
        float posY;
        float posZ;
        Vector3 result;

        if (mainScript.numeroJugadores == 1 || mainScript.GetCharacters() == 1)
        {
            target = mainScript.GetSelectedCharacter().transform;
            posX = xp;
            posY = Mathf.Clamp(target.position.y, _minY, _maxY);
            posZ = Mathf.Clamp(target.position.z, _minZ, _maxZ);
            result = new Vector3(posX, posY, posZ);
        }
        else
        {
            mainScript.RefreshEmptyPlayer();
            target = mainScript.emptyPlayer.transform;
            Vector3 savedPosition = transform.position;
            // Takes the smaller of the target's X and xp.
            posX = target.position.x <= xp ? target.position.x : xp;
            posY = Mathf.Clamp(target.position.y, _minY, _maxY);
            posZ = Mathf.Clamp(target.position.z, _minZ, _maxZ);
            // The camera is moved temporarily because Calculate measures players through this
            // camera's viewport.
            transform.position = new Vector3(posX, posY, posZ);
            // The first Calculate moves the camera, and the second measures again from there, so
            // the result includes one refinement step.
            transform.position = Calculate();
            Vector3 calculated = Calculate();
            // The saved position is restored so that calling this never leaves the camera moved.
            transform.position = savedPosition;
            result = calculated;
        }
        return result;
    }

    /// <summary>
    /// Maps each counted player's viewport position to a distance from the screen centre: 0 at the
    /// centre, 1 at the edge, above 1 off screen. The largest X or Y value weights a lerp from
    /// target toward zoomCameraPos. Returns Vector3.zero without a game level.
    /// </summary>
    public virtual Vector3 Calculate()
    {
        Camera camera = (Camera)this.gameObject.GetComponent(typeof(Camera));
        var maxX = 0f;
        var maxY = 0f;
        foreach (GameObject player in mainScript.GetPlayers())
        {
            if (player == null)
            {
                continue;
            }
            // Looks up Rabbit, then Turtle, then Penguin, keeping the first one found as the
            // IBPlayer.
            IBPlayer playerScript = (Rabbit)player.GetComponent(typeof(Rabbit));
            if (playerScript == null)
            {
                playerScript = (Turtle)player.GetComponent(typeof(Turtle));
            }
            if (playerScript == null)
            {
                playerScript = (Penguin)player.GetComponent(typeof(Penguin));
            }
            // Players whose GetPlayer returns 0 are left out of the measurement.
            if (playerScript.GetPlayer() == 0)
            {
                continue;
            }
            Vector3 viewport = camera.WorldToViewportPoint(player.transform.position);
            // Example: viewport x 0.1 mirrors to 0.9, then (0.9 - 0.5) * 2 = 0.8.
            float offsetX = ((viewport.x >= 0.5f ? viewport.x : 1f - viewport.x) - 0.5f) * 2f;
            float offsetY = ((viewport.y >= 0.5f ? viewport.y : 1f - viewport.y) - 0.5f) * 2f;
            Debug.Log(player.name + " en (" + offsetX + "," + offsetY + ")");
            if (!(offsetX <= maxX))
            {
                maxX = offsetX;
            }
            if (!(offsetY <= maxY))
            {
                maxY = offsetY;
            }
        }

        // Both maxima start at 0, so the weight is never negative; Vector3.Lerp clamps it to 1, so
        // players off screen give zoomCameraPos itself.
        float maxOffset = maxX <= maxY ? maxY : maxX;
        Debug.Log("max = " + maxOffset);
        GameObject gameLevel = mainScript.GetGameLevel();
        Vector3 result;
        if (gameLevel)
        {
            Vector3 zoomPos = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).zoomCameraPos;
            result = Vector3.Lerp(target.position, zoomPos, maxOffset);
        }
        else
        {
            result = Vector3.zero;
        }
        return result;
    }

    public virtual void LateUpdate()
    {
        // The order of the early exits matters: victory first, then an uncontrolled zoom-out, then
        // a missing target, slow time or no control.
        if (mainScript.GetVictoria())
        {
            return;
        }
        if (mainScript.isZoomingOut && !mainScript.controlledZoomOut)
        {
            return;
        }
        // A timeScale below 0.5 counts as paused or slowed, and the camera holds still.
        if (target == null || Time.timeScale < 0.5f || !mainScript.GetControl())
        {
            return;
        }

        // Zoom-out branch: each axis eases toward zoomCameraPos, with Z shifted by zOffsetZoom.
        if (mainScript.controlledZoomOut || mainScript.noControlledZoomOut)
        {
            GameObject gameLevel = mainScript.GetGameLevel();
            if (gameLevel)
            {
                Vector3 zoomPos = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).zoomCameraPos;
                zoomPos.z += mainScript.zOffsetZoom;
                float newX = Mathf.SmoothDamp(thisTransform.position.x, zoomPos.x, ref velocity.x, smoothTime);
                float newY = Mathf.SmoothDamp(thisTransform.position.y, zoomPos.y, ref velocity.y, smoothTime);
                float newZ = Mathf.SmoothDamp(thisTransform.position.z, zoomPos.z, ref velocity.z, smoothTime);
                transform.position = new Vector3(newX, newY, newZ);

                // Fraction of the X path from xPos to the zoom X already covered; for example xPos
                // 0, zoom X 20 and camera X 5 give 0.25.
                float delta = (transform.position.x - mainScript.xPos) / (zoomPos.x - mainScript.xPos);
                delta = Mathf.Clamp01(delta);
                // Steps deltaRot toward delta without overshooting: deltaRot 0.1, delta 0.25 and
                // deltaTime 0.02 give 0.12.
                if (!(deltaRot >= delta))
                {
                    deltaRot = Mathf.Clamp(deltaRot + Time.deltaTime, 0f, delta);
                }
                else if (!(deltaRot <= delta))
                {
                    deltaRot = Mathf.Clamp(deltaRot - Time.deltaTime, delta, 1f);
                }
                Debug.Log("delta = " + delta + ", deltaRot = " + deltaRot);

                // Levels 19 and 26 turn toward fixed Euler angles; other levels turn to look along
                // +X.
                if (mainScript.level == 19)
                {
                    transform.rotation = Quaternion.Slerp(mainScript.rot, Quaternion.Euler(new Vector3(14.37445f, 90f, 0f)), deltaRot);
                }
                else if (mainScript.level == 26)
                {
                    transform.rotation = Quaternion.Slerp(mainScript.rot, Quaternion.Euler(new Vector3(14.37625f, 90.50043f, 0.1242523f)), deltaRot);
                }
                else
                {
                    transform.rotation = Quaternion.Slerp(mainScript.rot, Quaternion.LookRotation(Vector3.right), deltaRot);
                }
            }
        }
        else if (mainScript.numeroJugadores == 1 || mainScript.GetCharacters() == 1)
        {
            // Single-player branch: per-level offsets are added to the target's Y or Z goal.
            float offsetY = 0f;
            float offsetZ = 0f;
            if (mainScript.level == 14 || mainScript.level == 17 || mainScript.level == 19)
            {
                offsetY = 4.25f;
            }
            else if (mainScript.level == 16)
            {
                offsetY = 2f;
            }
            else if (mainScript.level == 18)
            {
                offsetZ = -3f;
            }
            else if (mainScript.level == 20)
            {
                GameObject bomb = mainScript.GetBomba(0);
                // On level 20 the camera follows the bomb while it is below height 26, and the Y
                // offset depends on whether the current target is below 26.
                if (!(bomb.transform.position.y >= 26f))
                {
                    target = bomb.transform;
                }
                if (!(target.position.y >= 26f))
                {
                    offsetY = -1f;
                }
                else
                {
                    offsetY = 4.25f;
                }
            }
            else if (mainScript.level == 26)
            {
                offsetY = 2.45f;
            }
            else if (mainScript.level == 6)
            {
                offsetY = 11.368f;
            }

            // In this mode X eases to mainScript.xPos rather than following the target.
            float newX = Mathf.SmoothDamp(thisTransform.position.x, mainScript.xPos, ref velocity.x, smoothTime);
            Vector3 position = thisTransform.position;
            position.x = newX;
            thisTransform.position = position;

            // Z follows the target only when the bounds differ. A smoothed value inside [_minZ,
            // _maxZ] is applied. A camera already outside is eased back toward zPos. If the camera
            // is inside but the new value is not, Z holds while velocity.z has still been updated.
            if (!Mathf.Approximately(_minZ, _maxZ))
            {
                float newZ = Mathf.SmoothDamp(thisTransform.position.z, target.position.z + offsetZ, ref velocity.z, smoothTime);
                if (!(newZ < _minZ) && !(newZ > _maxZ))
                {
                    position = thisTransform.position;
                    position.z = newZ;
                    thisTransform.position = position;
                }
                else if (transform.position.z < _minZ || !(transform.position.z <= _maxZ))
                {
                    float backZ = Mathf.SmoothDamp(thisTransform.position.z, mainScript.zPos, ref velocity.z, 0.2f);
                    position = thisTransform.position;
                    position.z = backZ;
                    thisTransform.position = position;
                }
            }
            else
            {
                // When the bounds are equal, Z eases to mainScript.zPos.
                float fixedZ = Mathf.SmoothDamp(thisTransform.position.z, mainScript.zPos, ref velocity.z, smoothTime);
                position = thisTransform.position;
                position.z = fixedZ;
                thisTransform.position = position;
            }

            // Y follows the same rule as Z, using the Y bounds, the Y offset and mainScript.yPos.
            if (!Mathf.Approximately(_minY, _maxY))
            {
                float newY = Mathf.SmoothDamp(thisTransform.position.y, target.position.y + offsetY, ref velocity.y, smoothTime);
                if (!(newY < _minY) && !(newY > _maxY))
                {
                    position = thisTransform.position;
                    position.y = newY;
                    thisTransform.position = position;
                }
                else if (transform.position.y < _minY || !(transform.position.y <= _maxY))
                {
                    float backY = Mathf.SmoothDamp(thisTransform.position.y, mainScript.yPos, ref velocity.y, 0.2f);
                    position = thisTransform.position;
                    position.y = backY;
                    thisTransform.position = position;
                }
            }
            else
            {
                float fixedY = Mathf.SmoothDamp(thisTransform.position.y, mainScript.yPos, ref velocity.y, smoothTime);
                position = thisTransform.position;
                position.y = fixedY;
                thisTransform.position = position;
            }

            GameObject gameLevel = mainScript.GetGameLevel();
            Vector3 zoomPos = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).zoomCameraPos;
            float delta;
            // When zoom X equals xPos the ratio has no span, so delta is set to 0.
            if (!Mathf.Approximately(zoomPos.x, mainScript.xPos))
            {
                delta = (transform.position.x - mainScript.xPos) / (zoomPos.x - mainScript.xPos);
                delta = Mathf.Clamp01(delta);
            }
            else
            {
                delta = 0f;
            }
            if (!(deltaRot >= delta))
            {
                deltaRot = Mathf.Clamp(deltaRot + Time.deltaTime, 0f, delta);
            }
            else if (!(deltaRot <= delta))
            {
                deltaRot = Mathf.Clamp(deltaRot - Time.deltaTime, delta, 1f);
            }

            // Near zero the base rotation is set exactly instead of slerped.
            if (Mathf.Approximately(deltaRot, 0f))
            {
                transform.rotation = mainScript.rot;
            }
            else
            {
                transform.rotation = Quaternion.Slerp(mainScript.rot, Quaternion.LookRotation(Vector3.right), deltaRot);
            }
        }
        else
        {
            // Multi-player branch: the distance-from-centre weighting from Calculate, plus
            // per-level offsets and rotation goals.
            Camera camera = GetComponent(typeof(Camera)) as Camera;
            float maxX = 0f;
            float maxY = 0f;
            float offsetY = 0f;
            float offsetZ = 0f;
            float spread = 0f;

            // Only non-null slots are added, so first, second and third refer to list order; for
            // example, if player1 is missing, first is player2.
            var players = new List<GameObject>();
            if (mainScript.player1)
            {
                players.Add(mainScript.player1);
            }
            if (mainScript.player2)
            {
                players.Add(mainScript.player2);
            }
            if (mainScript.player3)
            {
                players.Add(mainScript.player3);
            }
            GameObject first = players.Count > 0 ? players[0] : null;
            GameObject second = players.Count > 1 ? players[1] : null;
            GameObject third = players.Count > 2 ? players[2] : null;

            // spread is the vertical gap between the highest and lowest of the listed players.
            if (mainScript.level == 26 || mainScript.level == 17 || mainScript.level == 21)
            {
                float firstY = first.transform.position.y;
                float secondY = second.transform.position.y;
                if (third != null)
                {
                    float thirdY = third.transform.position.y;
                    spread = Mathf.Abs(Mathf.Max(firstY, secondY, thirdY) - Mathf.Min(firstY, secondY, thirdY));
                }
                else
                {
                    spread = Mathf.Abs(Mathf.Max(firstY, secondY) - Mathf.Min(firstY, secondY));
                }
            }

            if (mainScript.level == 26)
            {
                // Example: spread 7 gives 7 / 14 * -3 = -1.5, and spread 0 gives 0.
                offsetY = Mathf.Clamp(spread / 14f * -3f, -3f, 2.5f);
                if (!(offsetY <= 0f))
                {
                    offsetY = 1.5f;
                }
            }
            else if (mainScript.level == 16)
            {
                offsetY = 5f;
            }
            else if (mainScript.level == 15)
            {
                offsetY = 3f;
            }
            else if (mainScript.level == 23)
            {
                // Level 23 shifts Z by 12.5 once either of the first two players is beyond Z 20.
                float furthestZ = Mathf.Max(first.transform.position.z, second.transform.position.z);
                if (!(furthestZ <= 20f))
                {
                    offsetZ = 12.5f;
                }
            }
            else if (mainScript.level == 17)
            {
                // Example: spread 20 gives 3; the result stays within 2..9.
                offsetY = Mathf.Clamp(spread - 17f, 2f, 9f);
            }
            else if (mainScript.level == 19)
            {
                // Level 19 recomputes spread from the first two players only. Spread 3 gives -4,
                // and any spread of 5 or more gives 0.
                spread = Mathf.Abs(first.transform.position.y - second.transform.position.y);
                offsetY = Mathf.Clamp(spread * 2f - 10f, -10f, 0f);
                GameObject rabbit = mainScript.GetRabbit(0);
                if (!(rabbit.transform.position.y <= 30) && !(rabbit.transform.position.z <= 30))
                {
                    offsetZ = 9f;
                }
            }
            else if (mainScript.level == 20)
            {
                GameObject rabbit = mainScript.GetRabbit(0);
                GameObject penguin = mainScript.GetPenguin(0);
                GameObject bomb = mainScript.GetBomba(0);
                // Heights are measured relative to the penguin. When both the rabbit and the bomb
                // are above -3, rabbitHeight 0 gives an offset of 8.
                float rabbitHeight = rabbit.transform.position.y - penguin.transform.position.y;
                float bombHeight = bomb.transform.position.y - penguin.transform.position.y;
                if (!(rabbitHeight <= -3f) && !(bombHeight <= -3f))
                {
                    offsetY = Mathf.Clamp(rabbitHeight + 8f, -8f, 8f);
                }
                else
                {
                    offsetY = Mathf.Clamp(rabbitHeight - 4f, -4f, 8f);
                }
            }
            else if (mainScript.level == 27)
            {
                GameObject rabbit = mainScript.GetRabbit(0);
                // Shifts the goal by half the Z gap from the target to the rabbit, halfway between
                // them.
                offsetZ = (rabbit.transform.position.z - target.position.z) / 2f;
            }
            else if (mainScript.level == 21)
            {
                offsetY = Mathf.Clamp(spread - 17f, 2f, 9f);
            }

            // Same viewport measurement as Calculate, limited to the listed players.
            foreach (GameObject player in players)
            {
                if (player == null)
                {
                    continue;
                }
                IBPlayer playerScript = (Rabbit)player.GetComponent(typeof(Rabbit));
                if (playerScript == null)
                {
                    playerScript = (Turtle)player.GetComponent(typeof(Turtle));
                }
                if (playerScript == null)
                {
                    playerScript = (Penguin)player.GetComponent(typeof(Penguin));
                }
                if (playerScript.GetPlayer() == 0)
                {
                    continue;
                }
                Vector3 viewport = camera.WorldToViewportPoint(player.transform.position);
                float viewX = ((viewport.x >= 0.5f ? viewport.x : 1f - viewport.x) - 0.5f) * 2f;
                float viewY = ((viewport.y >= 0.5f ? viewport.y : 1f - viewport.y) - 0.5f) * 2f;
                if (!(viewX <= maxX))
                {
                    maxX = viewX;
                }
                if (!(viewY <= maxY))
                {
                    maxY = viewY;
                }
            }
            float maxOffset = maxX <= maxY ? maxY : maxX;

            GameObject gameLevel = mainScript.GetGameLevel();
            if (gameLevel)
            {
                Vector3 zoomPos = ((GroundScript)gameLevel.GetComponent(typeof(GroundScript))).zoomCameraPos;
                float zoom = maxOffset;
                // Level 26 zooms in when players are within 4 in Y and spread under 32 in Z. The
                // weight drops by 1 - depth / 32, so a depth of 16 subtracts 0.5.
                if (mainScript.level == 26)
                {
                    // Only the first-to-second and second-to-third Y gaps are compared.
                    if (!(Mathf.Abs(first.transform.position.y - second.transform.position.y) >= 4f))
                    {
                        if (third != null)
                        {
                            if (!(Mathf.Abs(second.transform.position.y - third.transform.position.y) >= 4f))
                            {
                                float nearestZ = Mathf.Min(first.transform.position.z, second.transform.position.z, third.transform.position.z);
                                float furthestZ = Mathf.Max(first.transform.position.z, second.transform.position.z, third.transform.position.z);
                                float depth = furthestZ - nearestZ;
                                if (!(depth >= 32f))
                                {
                                    Debug.Log("Acercando...");
                                    depth /= 32f;
                                    depth = 1f - depth;
                                    zoom = maxOffset - depth;
                                    offsetY = 1.5f;
                                }
                            }
                        }
                        else if (!(Mathf.Abs(first.transform.position.z - second.transform.position.z) >= 32f))
                        {
                            Debug.Log("Acercando...");
                            float depth = Mathf.Abs(first.transform.position.z - second.transform.position.z);
                            depth /= 32f;
                            depth = 1f - depth;
                            zoom = maxOffset - depth;
                            offsetY = 1.5f;
                        }
                    }
                    // While the rabbit is counted and sits between Y 40 and 50 with Z above 10,
                    // the zoom weight is raised to 0.8.
                    if (((IBPlayer)mainScript.GetRabbit(0).GetComponent(typeof(IBPlayer))).GetPlayer() != 0)
                    {
                        Vector3 rabbitPos = mainScript.GetRabbit(0).transform.position;
                        if (!(rabbitPos.y <= 40) && !(rabbitPos.y >= 50) && !(rabbitPos.z <= 10) && !(zoom >= 0.8f))
                        {
                            zoom = 0.8f;
                        }
                    }
                }

                // X is capped at xPos so the goal never passes it toward +X, and the offsets are
                // then added to the capped point.
                Vector3 destination = Vector3.Lerp(target.position, zoomPos, zoom);
                if (!(destination.x <= mainScript.xPos))
                {
                    destination.x = mainScript.xPos;
                }
                destination.y += offsetY;
                destination.z += offsetZ;
                float newX = Mathf.SmoothDamp(thisTransform.position.x, destination.x, ref velocity.x, smoothTime);
                float newY = Mathf.SmoothDamp(thisTransform.position.y, destination.y, ref velocity.y, smoothTime);
                float newZ = Mathf.SmoothDamp(thisTransform.position.z, destination.z, ref velocity.z, smoothTime);
                thisTransform.position = new Vector3(newX, newY, newZ);

                float delta;
                // Level 19 ties rotation to spread: spread 3 gives (3 + 4) / 14 = 0.5. Level 17
                // uses (spread - 2) / 7, and other levels use X progress toward the zoom position.
                if (mainScript.level == 19)
                {
                    delta = (spread + 4f) / 14f;
                }
                else if (mainScript.level == 17)
                {
                    delta = (spread - 2f) / 7f;
                }
                else
                {
                    delta = (transform.position.x - mainScript.xPos) / (zoomPos.x - mainScript.xPos);
                }
                delta = Mathf.Clamp01(delta);
                if (!(deltaRot >= delta))
                {
                    deltaRot = Mathf.Clamp(deltaRot + Time.deltaTime, 0f, delta);
                }
                else if (!(deltaRot <= delta))
                {
                    deltaRot = Mathf.Clamp(deltaRot - Time.deltaTime, delta, 1f);
                }

                Quaternion goalRotation;
                if (mainScript.level == 19)
                {
                    goalRotation = Quaternion.Euler(new Vector3(14.375f, 90f, 0f));
                }
                else if (mainScript.level == 17)
                {
                    goalRotation = Quaternion.Euler(new Vector3(16f, 90f, 0f));
                    Debug.Log(goalRotation.eulerAngles);
                }
                else if (mainScript.level == 26)
                {
                    goalRotation = Quaternion.Euler(new Vector3(15f, 90f, 0f));
                }
                else
                {
                    goalRotation = Quaternion.LookRotation(Vector3.right);
                }
                // The blend always starts from mainScript.rot, not from the current rotation.
                transform.rotation = Quaternion.Slerp(mainScript.rot, goalRotation, deltaRot);
            }
        }
    }
}
