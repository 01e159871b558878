/*
 * Plays back an SN_DataManager recording as a ghost car. Start reads player.replay from
 * persistentDataPath into carData. When SetCharacter supplies the rider, PlayGhostCar places the
 * root, applies the wheel sprites and body material, and walks through consecutive sample pairs.
 * It interpolates every car part and joint once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SN_ReplayPlayer : MonoBehaviour
{
    // Variables
    public Transform carRoot;
    public Transform carBody;
    public Transform carFrontWheel;
    public Transform carRearWheel;
    public SpriteRenderer bodySprite;

    private SN_CharacterBody body;
    private SN_CarData carData;
    private int dataIndex;

    private void Start()
    {
        string filename = "player.replay";
        string path = Application.persistentDataPath + "/";
        // PlayGhostCar reads carData as soon as SetCharacter is called, so this load must already
        // have run. ReadAllText throws if the file is missing.
        string contents = System.IO.File.ReadAllText(path + filename);
        carData = JsonUtility.FromJson<SN_CarData>(contents);
    }

    public void SetCharacter(SN_CharacterBody _body)
    {
        body = _body;

        StartCoroutine(PlayGhostCar());
    }

    IEnumerator PlayGhostCar()
    {
        // If carData is null, this ghost object is destroyed instead of playing.
        if (carData != null)
        {
            // Initial data
            carRoot.position = new Vector3(carData.carRootPosition.x, carData.carRootPosition.y, -0.2f);
            carFrontWheel.GetComponent<SpriteRenderer>().sprite = carData.frontWheelSprite;
            carRearWheel.GetComponent<SpriteRenderer>().sprite = carData.rearWheelSprite;
            // Looks the material up by its stored name in Resources; an unknown name gives null.
            Material bodyMat = Resources.Load(carData.carBodyMaterial) as Material;
            bodySprite.material = bodyMat;

            // The loop stops at Count - 1 because each step blends sample i into i+1. With fewer
            // than two samples, nothing moves.
            for (int i = 0; i < carData.carBodyPosition.Count - 1; i++)
            {
                float timeDelta = 0;
                // The blend only uses values from 0 to just under 1. Sample i+1 is shown exactly
                // as the next segment's starting pose.
                while (timeDelta < 1)
                {
                    // Assigning a Vector2 to a position sets z to 0 for the body and wheels.
                    carBody.position = Vector2.Lerp(carData.carBodyPosition[i], carData.carBodyPosition[i + 1], timeDelta);
                    carBody.rotation = Quaternion.Lerp(carData.carBodyRotation[i], carData.carBodyRotation[i + 1], timeDelta);

                    carFrontWheel.position = Vector2.Lerp(carData.frontWheelPosition[i], carData.frontWheelPosition[i + 1],
                        timeDelta);
                    carFrontWheel.rotation = Quaternion.Lerp(carData.frontWheelRotation[i], carData.frontWheelRotation[i + 1],
                        timeDelta);

                    carRearWheel.position = Vector2.Lerp(carData.rearWheelPosition[i], carData.rearWheelPosition[i + 1], 
                        timeDelta);
                    carRearWheel.rotation = Quaternion.Lerp(carData.rearWheelRotation[i], carData.rearWheelRotation[i + 1],
                        timeDelta);

                    // Joint rotations are applied as local rotations, the same way SN_DataManager
                    // captured them.
                    body.hip.localRotation = Quaternion.Lerp(carData.hip[i], carData.hip[i + 1], timeDelta);
                    body.head.localRotation = Quaternion.Lerp(carData.head[i], carData.head[i + 1], timeDelta);
                    body.shoulder.localRotation = Quaternion.Lerp(carData.shoulder[i], carData.shoulder[i + 1], timeDelta);
                    body.elbow.localRotation = Quaternion.Lerp(carData.elbow[i], carData.elbow[i + 1], timeDelta);
                    body.wrist.localRotation = Quaternion.Lerp(carData.wrist[i], carData.wrist[i + 1], timeDelta);
                    body.thigh.localRotation = Quaternion.Lerp(carData.thigh[i], carData.thigh[i + 1], timeDelta);
                    body.knee.localRotation = Quaternion.Lerp(carData.knee[i], carData.knee[i + 1], timeDelta);
                    body.foot.localRotation = Quaternion.Lerp(carData.foot[i], carData.foot[i + 1], timeDelta);

                    // Advances by 1 per frameInterval of scaled time. Example: 0.1 s at 60 fps
                    // adds about 0.167 per frame. The segment ends on reaching 1, and the next one
                    // starts at sample i+1.
                    timeDelta += Time.deltaTime / carData.frameInterval;

                    yield return null;
                }
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
