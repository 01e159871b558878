/*
 * Builds the cars of a level under the /Players object: the player's car, an optional cockroach
 * enemy car and a pool of AI friend cars that are created inactive and placed one at a time later.
 * Start reads the selected car, cockroach car, character and level from PlayerPrefs and calls
 * SpawnAllCars. SpawnAllCars tears down the old cars, spawns the player car and then runs a
 * delayed coroutine for the other cars. friendsCarList and friendsNameList are parallel lists with
 * one entry per pooled friend car, and currentActiveFriends records the names already placed;
 * AvailableFriends and ResetCarList keep the three in step. A character ID above 2 swaps the
 * player's car for a cockroach car and skips the enemy car.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StartPoint : MonoBehaviour {
    /// <summary>
    /// Reads through the instance set in Awake and returns whichever controller SpawnPlayerCar or
    /// SpawnCar stored last, or null before either has run.
    /// </summary>
    public static CarController PlayerCarController => instance.playerCarController;
    public GameObject[] cars;
    public GameObject[] enemyCar;

    /// <summary>
    /// Parallel to friendsNameList: index i of both lists refers to the same pooled friend car, so
    /// entries must be added and removed together.
    /// </summary>
    public List<GameObject> friendsCarList = new List<GameObject>();
    public List<string> friendsNameList = new List<string>();
    public List<string> playersName = new List<string>();
    public List<Sprite> playersImage = new List<Sprite>();
    List<string> friendsname = new List<string>();
    /// <summary>
    /// Names of pooled friend cars that AvailableFriends has placed; its count is compared with
    /// CharacterSelectionInGame.friends to tell when no friend is left to place.
    /// </summary>
    public List<string> currentActiveFriends = new List<string>();

    public Sprite[] players;

    GameObject carInstance;
    GameObject currentfriend;

    CarController playerCarController;

    public GameObject enemyCarInstance;

    public static StartPoint instance;
    /// <summary>
    /// X position for friend and enemy cars spawned after the start; this class only reads it.
    /// </summary>
    public float friendsX;

    void Awake() {
        instance = this;

        // The stored player names replace the inspector list only when more than five are stored,
        // so a shorter stored list leaves the inspector names in use.
        if(PlayerPrefsX.GetStringArray ("GPGPlayerNames").Length>5) {
            playersName.Clear ();
            playersName.AddRange (PlayerPrefsX.GetStringArray ("GPGPlayerNames"));
        }
    }

    void Start() {
        // Scales the inspector friend count by the level: a value of 2 with SelectedLevel 1 gives
        // 2 × 2 = 4 friend cars per batch. Start runs once per component, so the scaling is
        // applied once.
        friendsCarAmount *= PlayerPrefs.GetInt("SelectedLevel", 0) + 1;
        currentPlayerCarID = PlayerPrefs.GetInt("SelectedCar", 0);
        currentCockroachCarID = PlayerPrefs.GetInt("SelectedCocroachCar", 0);
        // Character IDs up to 2 drive a car from cars, indexed by SelectedCar; higher IDs drive a
        // cockroach car from enemyCar, indexed by SelectedCocroachCar.
        currentCharacterID = PlayerPrefs.GetInt("CharacterID", 0);

        SpawnAllCars(); // We start the level here
    }

    public void SetFriendsName(string[] _names) {
        // Names are only replaced when some are given, so an empty array keeps the stored ones.
        if (_names.Length > 0) {
            friendsname.Clear();
            friendsname.AddRange(_names);
        }
    }

    public int friendsCarAmount;
    int id;
    int currentPlayerCarID, currentCockroachCarID, currentCharacterID;


    /// <summary>
    /// Same teardown as the start of SpawnAllCars, but it stops no coroutines and spawns nothing.
    /// Destroy takes effect at the end of the frame, so the children are still found under /Players
    /// until then.
    /// </summary>
    public void CleanAllCars() {
        GameObject parent = GameObject.Find("/Players");

        foreach(Transform child in parent.transform) {
            Destroy(child.gameObject);
        }


        currentActiveFriends.Clear();

        friendsCarList.Clear();
        friendsNameList.Clear();
    }

    public void SpawnAllCars() {

        carInstance = null;
        // Cancels a CarSpawnDelay still waiting from an earlier call, so a restart does not add a
        // second batch of enemy and friend cars; it also stops CharacterSpawner coroutines this
        // component started.
        StopAllCoroutines();

        GameObject parent = GameObject.Find("/Players");

        foreach(Transform child in parent.transform) {
            Destroy(child.gameObject);
        }


        currentActiveFriends.Clear();

        friendsCarList.Clear();
        friendsNameList.Clear();

        // Stays false until CarSpawnDelay or SpawnFriendsResetCar places a friend car.
        GameManager.instance.friendsCarActive = false;
        SpawnPlayerCar();

        StartCoroutine(CarSpawnDelay());

    }

    /// <summary>
    /// Lets one frame pass, so the cars destroyed by SpawnAllCars are gone, then waits half a
    /// second. With friendsCarAmount 4 on a device that is not low-FPS, 4 + 1 = 5 inactive friend
    /// cars are created and the placement 0.1 s later activates one; on a low-FPS device the cars
    /// are created but none is placed.
    /// </summary>
    IEnumerator CarSpawnDelay() {
        yield return null;

        yield return new WaitForSeconds(0.5f);

        if (currentCharacterID <= 2) { // Spawn the enemy car
            // 18 is passed to LoadUpgradesRand and StartFriendCarRand as the car index; the prefab
            // itself is drawn at random from enemyCar.
            GetEnemyCar(18, "GhostVehicle", true);
        }

        for(int i=0; i<friendsCarAmount; i++) {
            SpawnFriendsCar(true);
        }

        if (!GameManager.instance.isLowFPS()) { // only on devices that are not running at low FPS
            SpawnFriendsCar(true);
            GameManager.instance.friendsCarActive = true;
            // Invoke finds the method by its name string, so renaming SpawnFriendsResetCar breaks
            // this call and the one in ResetCar without a compile error.
            Invoke("SpawnFriendsResetCar", 0.1f);
        }
    }

    /// <summary>
    /// Creates another player car at the start point without removing the previous one, then places
    /// a friend car 0.2 s later unless the device is low-FPS.
    /// </summary>
    public void ResetCar() {
        SpawnCar();

        if (!GameManager.instance.isLowFPS()) {
            Invoke("SpawnFriendsResetCar", 0.2f);
        }
    }

    public void SpawnFriendsResetCar() {
        FriendsCarSetLocation(true);

        GameManager.instance.friendsCarActive = true;
    }

    /// <summary>
    /// With LevelRecorded nonzero the car starts at the stored CarPosX with the start point's y and
    /// z, otherwise at the start point. The control type is set before StartNow, and
    /// playerCarController is assigned only after all setup.
    /// </summary>
    void SpawnPlayerCar() { // same as "SpawnCar" function but fo player

        GameObject parent = GameObject.Find("/Players");

        carInstance = null;

        if (currentCharacterID <= 2) {
            if (PlayerPrefs.GetInt("LevelRecorded") == 0) {
                carInstance = Instantiate(cars[currentPlayerCarID], transform.position, transform.rotation);
            } else {
                carInstance = Instantiate(cars[currentPlayerCarID], new Vector3(PlayerPrefs.GetFloat("CarPosX"), transform.position.y, transform.position.z), transform.rotation);
            }
        } else { // Cockroach car
            if (PlayerPrefs.GetInt("LevelRecorded") == 0) {
                carInstance = Instantiate(enemyCar[currentCockroachCarID], transform.position, transform.rotation);
            } else {
                carInstance = Instantiate(enemyCar[currentCockroachCarID], new Vector3(PlayerPrefs.GetFloat("CarPosX"), transform.position.y, transform.position.z), transform.rotation);
            }
        }


        // Moves every object in the car's hierarchy, not only its root, to layer 11.
        SetLayer(carInstance.transform, 11);


        carInstance.GetComponentInChildren<CarController>().controlType = CarController.ControlType.PLAYER;
        carInstance.GetComponentInChildren<CarController>().StartNow();

        SetPlayersName playername = carInstance.GetComponentInChildren<SetPlayersName>();
        playername.GetComponentInChildren<Canvas>().enabled = true;

        carInstance.transform.parent = parent.transform;

        // Every sprite renderer under the car draws on the Vehicle sorting layer.
        SpriteRenderer[] renderers = carInstance.GetComponentsInChildren<SpriteRenderer>();

        for(int i=0; i<renderers.Length; i++) {
            renderers[i].sortingLayerName = "Vehicle";
        }

        carInstance.GetComponentInChildren<CarController>().SetPlayerCar();

        if (currentCharacterID <= 2) {
            // StartCoroutine runs SpawnCharacter up to its first yield before returning; the label
            // then shows the CharacterSpawner's name, which is its GameObject's name.
            StartCoroutine(carInstance.GetComponentInChildren<CharacterSpawner>().SpawnCharacter());
            playername.PlayerNameSet(carInstance.GetComponentInChildren<CharacterSpawner>().name);
        }

        playerCarController = carInstance.GetComponentInChildren<CarController>();
    }

    void SpawnReplayCar() {
    }

    /// <summary>
    /// Picks one friend name, finds its pooled car and activates it; if every name in
    /// CharacterSelectionInGame.friends is active, the "Null" sentinel means nothing is placed.
    /// With some active, the loop keeps overwriting, so the last friend differing from the first
    /// active name wins: friends [A, B, C] with A active gives C.
    /// </summary>
    void AvailableFriends(bool atStart) {

        if (currentActiveFriends.Count != CharacterSelectionInGame.friends.Count) {
            if (currentActiveFriends.Count > 0) {
                string currentActive = currentActiveFriends[0];

                for(int i=0; i<CharacterSelectionInGame.friends.Count; i++) {
                    if (CharacterSelectionInGame.friends[i] != currentActive) {
                        availavleFriend = CharacterSelectionInGame.friends[i];
                    }
                }
            } else {
                // The int overload of Random.Range excludes its maximum, so the count itself lets
                // any friend in the list be picked here.
                availavleFriend = CharacterSelectionInGame.friends[UnityEngine.Random.Range(0, CharacterSelectionInGame.friends.Count)];
            }
        } else {
            availavleFriend = "Null";
        }

        // The first slot in friendsNameList holding the chosen name supplies id, which indexes
        // both parallel lists.
        if (availavleFriend != "Null") {
            for(int m=0; m<friendsNameList.Count; m++) {
                if (friendsNameList[m] == availavleFriend) {
                    id = m;
                    break;
                }
            }
            Vector3 temp = transform.position;
            temp.z = UnityEngine.Random.Range(-0.5f, -2.0f);

            currentfriend = friendsCarList[id];

            currentActiveFriends.Add(friendsNameList[id]);

            if (atStart) {
                // At the start the car appears 5 units along x and 2 above the start point; later
                // it appears at friendsX, 2 above the start point's y, each time at a random z
                // between -2 and -0.5.
                currentfriend.transform.position = new Vector3(temp.x + 5.0f, temp.y + 2.0f, temp.z);
            } else {
                currentfriend.transform.position = new Vector3(friendsX, temp.y + 2.0f, temp.z);
            }

            currentfriend.transform.rotation = Quaternion.identity;

            currentfriend.SetActive(true);
            // The body and character become dynamic only here; GetFriendCar left the character
            // non-dynamic while the car waited inactive.
            currentfriend.GetComponent<UpgradeLoader>().SetRigidModeDynamic(true, false);
            currentfriend.GetComponentInChildren<CharacterSpawner>().SetCharacterDynamicMode(true);

            GameManager.instance.friendsCarSpawned++;
            GameManager.instance.friendsCarActive = true;
        }
    }

    /// <summary>
    /// Set on every AvailableFriends call; "Null" marks that no friend is left to place.
    /// </summary>
    string availavleFriend;

    public void FriendsCarSetLocation(bool atStart) {
        ResetCarList(atStart);
    }

    /// <summary>
    /// Drops entries whose car was destroyed (Unity's == null holds for destroyed objects), refills
    /// the pool when three or fewer cars remain, then places one friend.
    /// </summary>
    public void ResetCarList(bool atStart) {
        for(int i=friendsCarList.Count - 1; i>=0; i--) {
            if (friendsCarList[i] == null) {
                // Counting down, a removal shifts only entries already checked; RemoveAt drops entry
                // i itself, where Remove would drop the first equal name or destroyed car.
                friendsCarList.RemoveAt(i);
                // The name is read before its friendsNameList entry is removed, so it still
                // belongs to the destroyed car.
                currentActiveFriends.Remove(friendsNameList[i]);
                friendsNameList.RemoveAt(i);
            }
        }

        // Five pooled cars with two destroyed leave three, so a full batch of friendsCarAmount
        // cars is spawned. Only the lists are cleared; car objects still in the scene are not
        // destroyed here.
        if (friendsCarList.Count <= 3) {
            friendsCarList.Clear();
            friendsNameList.Clear();
            currentActiveFriends.Clear();

            for(int i=0; i<friendsCarAmount; i++) {
                SpawnFriendsCar(true);
            }
        }

        AvailableFriends(atStart);
    }

    public void SpawnFriendsCar(bool atStart) {
        int randCar = UnityEngine.Random.Range(0, 4); // one of the first 4 cars (index 0 ... 3)

        // The sorting layer follows the car index, so index 2 draws on FriendVehicle2.
        GetFriendCar(randCar, "FriendVehicle" + randCar, atStart);
        GameObject controller = GameObject.FindGameObjectWithTag("GameController");
        CharacterSelectionInGame csig = controller.GetComponent<CharacterSelectionInGame>();
        // GenFriends runs once per friend car created, with GameController looked up by tag each
        // time.
        csig.GenFriends();
    }

    /// <summary>
    /// Builds one AI friend car under /Players and leaves it inactive for AvailableFriends; at the
    /// start it appears 5 above the start point, otherwise 25 units before friendsX on x. Its
    /// object joins friendsCarList and its name joins friendsNameList in the same call, keeping the
    /// lists aligned.
    /// </summary>
    void GetFriendCar(int carIndex, string _sortingLayer, bool atStart) {

        GameObject parent = GameObject.Find("/Players");

        Vector3 temp = transform.position;
        temp.z = UnityEngine.Random.Range(-0.5f, -2.0f);

        if (atStart) {
            carInstance = Instantiate(cars[carIndex], new Vector3((temp.x), temp.y + 5.0f, temp.z), transform.rotation);
        } else {
            carInstance = Instantiate(cars[carIndex], new Vector3(friendsX - 25, temp.y + 5.0f, temp.z), transform.rotation);
        }

        CarController _carController = carInstance.GetComponentInChildren<CarController>();
        SetPlayersName playername = carInstance.GetComponentInChildren<SetPlayersName>();
        WheelParticle[] wheelParticles = carInstance.GetComponentsInChildren<WheelParticle>();

        for(int i=0; i<wheelParticles.Length; i++) {
            wheelParticles[i].tag = "Untagged";
        }

        _carController.tag = "Untagged";

        carInstance.name = "Friend" + carInstance.name;

        _carController.controlType = CarController.ControlType.AI;

        playername.GetComponentInChildren<Canvas>().enabled = true;

        // rand chooses only the avatar image; the shown name comes from the CharacterSpawner. When
        // signed in, rand is redrawn until playersName[rand] differs from the local user's name.
        int rand = UnityEngine.Random.Range(0, playersName.Count);

        carInstance.GetComponent<UpgradeLoader>().LoadUpgradesRand(carIndex);
        carInstance.GetComponentInChildren<CarCustomizationLoader>().AssignSortingLayer(_sortingLayer);
        carInstance.GetComponentInChildren<SN_AIPlayer>().StartFriendCarRand(carIndex);

        StartCoroutine(carInstance.GetComponentInChildren<CharacterSpawner>().SpawnCharacter());
        carInstance.GetComponentInChildren<CharacterSpawner>().SetCharacterDynamicMode(false);

        friendsCarList.Add(carInstance);

        carInstance.transform.parent = parent.transform;

        if (Social.localUser.authenticated) {
            do {
                rand = UnityEngine.Random.Range(0, playersName.Count);
            } while (Social.localUser.userName == playersName[rand]); // random friend avatar always differs from current player
        }

        playername.PlayerNameSet(carInstance.GetComponentInChildren<CharacterSpawner>().name);

        // AvailableFriends searches for this name to find the car's index.
        friendsNameList.Add(carInstance.GetComponentInChildren<CharacterSpawner>().name);

        // An image is assigned only when at least three images are available.
        if (playersImage.Count >= 3) {
            playername.PlayerImageSet(playersImage[rand]);
        }

        carInstance.SetActive(false);
    }

    /// <summary>
    /// Creates the cockroach car from a random enemyCar prefab and activates it at once, unlike
    /// friend cars. At the start it sits 2.5 along x and 3 above the start point; otherwise 25 past
    /// friendsX at y -10 while underground, else at GameManager.YPosition. enemyCarInstance holds
    /// only the latest one.
    /// </summary>
    public void GetEnemyCar(int carIndex, string _sortingLayer, bool atStart) { // cockroach car

        GameObject parent = GameObject.Find("/Players");

        Vector3 temp = transform.position;
        temp.z = UnityEngine.Random.Range(-0.5f, -2.0f);


        if (atStart) {
            enemyCarInstance = Instantiate(enemyCar[UnityEngine.Random.Range(0, enemyCar.Length)], new Vector3((temp.x + 2.5f), temp.y + 3.0f, temp.z), transform.rotation);
        } else {

            if (GameManager.instance.undergroundActive) {
                enemyCarInstance = Instantiate(enemyCar[UnityEngine.Random.Range(0, enemyCar.Length)], new Vector3(friendsX + 25, -10.0f, temp.z), transform.rotation);
            } else {

                enemyCarInstance = Instantiate(enemyCar[UnityEngine.Random.Range(0, enemyCar.Length)], new Vector3(friendsX + 25, GameManager.instance.YPosition, temp.z), transform.rotation);
            }
        }

        CarController _carController = enemyCarInstance.GetComponentInChildren<CarController>();
        SetPlayersName playername = enemyCarInstance.GetComponentInChildren<SetPlayersName>();
        WheelParticle[] wheelParticles = enemyCarInstance.GetComponentsInChildren<WheelParticle>();

        for(int i=0; i<wheelParticles.Length; i++) {
            wheelParticles[i].tag = "Untagged";
        }

        _carController.tag = "Untagged";

        enemyCarInstance.name = "Enemy" + enemyCarInstance.name;

        _carController.controlType = CarController.ControlType.ENEMY;

        playername.GetComponentInChildren<Canvas>().enabled = true;

        // rand picks only the avatar image; the label is always COCKROACHES.
        int rand = UnityEngine.Random.Range(0, playersName.Count);

        enemyCarInstance.GetComponent<UpgradeLoader>().LoadUpgradesRand(carIndex);
        enemyCarInstance.GetComponentInChildren<CarCustomizationLoader>().AssignSortingLayer(_sortingLayer);
        enemyCarInstance.GetComponentInChildren<SN_AIPlayer>().StartFriendCarRand(carIndex);
        enemyCarInstance.GetComponentInChildren<CharacterSpawner>().SetCharacterDynamicMode(true);

        enemyCarInstance.transform.parent = parent.transform;

        if (Social.localUser.authenticated) {
            do {
                rand = UnityEngine.Random.Range(0, playersName.Count);
            } while (Social.localUser.userName == playersName[rand]);
        }

        playername.PlayerNameSet("COCKROACHES");

        if (playersImage.Count >= 3) {
            playername.PlayerImageSet(playersImage[rand]);
        }

        enemyCarInstance.SetActive(true);

        // Made dynamic only after activation.
        enemyCarInstance.GetComponent<UpgradeLoader>().SetRigidModeDynamic(true, false);
    }

    /// <summary>
    /// Reads a random JSON TextAsset into SN_InputData and builds a friend car 30 units behind the
    /// start point on x, passing the same JSON to UpgradeLoader.LoadUpgrades and
    /// SN_AIPlayer.StartFriendCar. An empty array builds nothing.
    /// </summary>
    void GetFriendCar_NEW_BB(TextAsset[] Files, string _sortingLayer) { // not called

        GameObject parent = GameObject.Find("/Players");

        if (Files.Length > 0) {
            string fileContents = null;
            SN_InputData loadedData = null;

            int rand = UnityEngine.Random.Range(0, Files.Length);

            fileContents = Files[rand].text;


            loadedData = JsonUtility.FromJson<SN_InputData>(fileContents);


            Vector3 temp = transform.position;
            temp.z = UnityEngine.Random.Range(-0.5f, -2.0f);

            // A car index not below cars.Length skips building the car.
            if (cars.Length > loadedData.selectedCarIndex) {
                carInstance = Instantiate(cars[loadedData.selectedCarIndex], new Vector3(temp.x - 30f, temp.y, temp.z), transform.rotation);

                CarController _carController = carInstance.GetComponentInChildren<CarController>();
                SetPlayersName playername = carInstance.GetComponentInChildren<SetPlayersName>();
                WheelParticle[] wheelParticles = carInstance.GetComponentsInChildren<WheelParticle>();

                for(int i=0; i<wheelParticles.Length; i++) {
                    wheelParticles[i].tag = "Untagged";
                }

                _carController.tag = "Untagged";

                carInstance.name = "Friend" + carInstance.name;

                _carController.controlType = CarController.ControlType.AI;

                playername.GetComponentInChildren<Canvas>().enabled = true;

                int r = UnityEngine.Random.Range(0, playersName.Count);

                if (Social.localUser.authenticated) {
                    do {
                        r = UnityEngine.Random.Range(0, playersName.Count);
                    } while (Social.localUser.userName == playersName[r]);
                }

                playername.PlayerNameSet(playersName[r]);

                if (playersImage.Count >= 3) {
                    playername.PlayerImageSet(playersImage[r]);
                }

                carInstance.GetComponent<UpgradeLoader>().LoadUpgrades(fileContents);
                carInstance.GetComponentInChildren<CarCustomizationLoader>().AssignSortingLayer(_sortingLayer);
                carInstance.GetComponentInChildren<SN_AIPlayer>().StartFriendCar(fileContents);

                StartCoroutine(carInstance.GetComponentInChildren<CharacterSpawner>().SpawnCharacter());

                carInstance.transform.parent = parent.transform;
            }
        }


    }

    /// <summary>
    /// Unlike SpawnPlayerCar, it ignores CarPosX, leaves the name canvas and sorting layers
    /// untouched, sets no name, and calls SetPlayerCar before setting the control type and
    /// StartNow.
    /// </summary>
    void SpawnCar() { // the function name is misleading, only the PLAYER car is spawned. See "StartPoint.GetEnemyCar" and "StartPoint.GetFriendCar" for the other cars.
        if (currentCharacterID <= 2) {
            carInstance = Instantiate(cars[currentPlayerCarID], transform.position, transform.rotation);
            playerCarController = carInstance.GetComponentInChildren<CarController>();
        } else { // Cockroach car
            carInstance = Instantiate(enemyCar[currentCockroachCarID], transform.position, transform.rotation);
            playerCarController = carInstance.GetComponentInChildren<CarController>();
        }


        SetLayer(carInstance.transform, 11);


        carInstance.GetComponentInChildren<CarController>().SetPlayerCar();

        GameObject parent = GameObject.Find("/Players");

        carInstance.transform.parent = parent.transform;


        carInstance.GetComponentInChildren<CarController>().controlType = CarController.ControlType.PLAYER;

        carInstance.GetComponentInChildren<CarController>().StartNow();

        if (currentCharacterID <= 2) {
            StartCoroutine(carInstance.GetComponentInChildren<CharacterSpawner>().SpawnCharacter());
        }
    }

    /// <summary>
    /// Walks the hierarchy depth-first with an explicit stack instead of recursion, so every
    /// descendant of root, however deep, gets the layer.
    /// </summary>
    public static void SetLayer(Transform root, Int32 layer) {
        var stack = new Stack<Transform>();
        stack.Push(root);

        while(stack.Count > 0) {
            var current = stack.Pop();

            current.gameObject.layer = layer;
            foreach(Transform child in current) {
                stack.Push(child);
            }
        }
    }

}
