/*
 * Builds the AI characters and heroes from prefabs in Resources the first time each is asked for,
 * and returns the same cached instance on every later request. Each public Creat* method passes an
 * AIType and a model prefab name to GetAICharacter. That method caches by the enum value, so there
 * is at most one AI object per type. GetHero forwards to GetHeroCharacter, which caches by hero id
 * and assembles the hero from several prefabs. Both caches are private static dictionaries that
 * nothing in this class removes from, so every caller shares the same objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterPool
{
    /// <summary>
    /// Hero cache keyed by hero id. Only GetHeroCharacter adds to it.
    /// </summary>
    static Dictionary<int, Hero> characterDic = new Dictionary<int, Hero>();
    /// <summary>
    /// AI cache keyed by (int)AIType, so each type maps to one shared AICharacter.
    /// </summary>
    static Dictionary<int, AICharacter> aiCharacterDic = new Dictionary<int, AICharacter>();

    public enum AIType
    {
        /// <summary>
        /// The enum order sets the cache keys: Normal 0, GoldRobber 1, TimeRobber 2, BalloonMan 3.
        /// </summary>
        Normal, GoldRobber, TimeRobber, BalloonMan
    }

    public static AICharacter CreatBalloonMan()
    {
        AICharacter ai = GetAICharacter(AIType.BalloonMan, "BalloonMan");
        return ai;
    }

    public static AICharacter CreatGoldRobber()
    {
        // GoldRobber and TimeRobber load the same "Robber" model. They differ only in the
        // component and the extra prop that GetAICharacter adds.
        AICharacter ai = GetAICharacter(AIType.GoldRobber, "Robber");
        return ai;
    }

    public static AICharacter CreatTimeRobber()
    {
        AICharacter ai = GetAICharacter(AIType.TimeRobber, "Robber");
        return ai;
    }

    public static AICharacter CreatPVPRunner()
    {
        // This uses the Normal slot, so it returns the same object as any other Normal request.
        AICharacter ai = GetAICharacter(AIType.Normal, "Character_200");
        return ai;
    }

    public static Hero GetHero(int id)
    {
        return GetHeroCharacter(id);
    }

    static AICharacter GetAICharacter(AIType aiType, string name)
    {
        AICharacter character;
        int index = (int)aiType;
        if (aiCharacterDic.ContainsKey(index))
        {
            character = aiCharacterDic[index];
        }
        else
        {
            // On a cache miss an empty "Character" root is made, the model prefab (for example
            // "Character/BalloonMan") is cloned under it, and the root is parented to
            // Game.GameScene. The behaviour component goes on the root, not on the model.
            GameObject parent = new GameObject("Character");

            GameObject characterModel = GameObject.Instantiate(Resources.Load<GameObject>("Character/" + name));
            characterModel.name = name;
            characterModel.transform.SetParent(parent.transform);

            parent.transform.SetParent(Game.GameScene);

            switch (aiType)
            {
                case AIType.Normal:
                    character = parent.AddComponent<AICharacter>();
                    break;
                case AIType.BalloonMan:
                    character = parent.AddComponent<BalloonMan>();
                    break;
                case AIType.GoldRobber:
                    character = parent.AddComponent<GoldRobber>();
                    // Only the GoldRobber has its HP bar flag set here.
                    character.hasHPBar = true;
                    break;
                case AIType.TimeRobber:
                    character = parent.AddComponent<TimeRobber>();
                    // The TimeRobber carries a TimeMachine prop on its neck bone at a fixed local
                    // offset and a 180-degree roll, so the model prefab must contain that exact
                    // bone path.
                    GameObject timeObj = GameObject.Instantiate(Resources.Load<GameObject>("Character/Prop/TimeMachine"));
                    Transform bone = characterModel.transform.Find("root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck");
                    timeObj.transform.SetParent(bone);
                    timeObj.transform.localPosition = new Vector3(0.24f, -0.2f, 0);
                    timeObj.transform.localScale = Vector3.one;
                    timeObj.transform.localRotation = Quaternion.Euler(0, 0, 180);
                    break;
                default:
                    character = parent.AddComponent<AICharacter>();
                    break;
            }
            // The object is cached only after it is fully built, so later calls skip all of the
            // above and return this instance.
            aiCharacterDic.Add(index, character);
        }
        return character;
    }

    static Hero GetHeroCharacter(int id)
    {
        Debug.Log("i:"+id);
        if (characterDic.ContainsKey(id))
        {
            return characterDic[id];
        }

        // The root comes from the Hero prefab, which must already carry a Hero component, because
        // it is fetched with GetComponent below rather than added. For id 3 the paths are
        // Hero/Hero_3, Character/Character_3 and Character/Character_Surper_3.
        GameObject parent = GameObject.Instantiate(Resources.Load<GameObject>("Hero/Hero_" + id));
        GameObject characterModel = GameObject.Instantiate(Resources.Load<GameObject>("Character/Character_" + id));
        GameObject charaterSurperModel = GameObject.Instantiate(Resources.Load<GameObject>("Character/Character_Surper_" + id));
        GameObject hammer = GameObject.Instantiate(Resources.Load<GameObject>("Character/Prop/Hammer"));
        GameObject dart = GameObject.Instantiate(Resources.Load<GameObject>("Character/Prop/Dart"));

        // The children get the fixed names model, modelSurper, hammer and dart in place of their
        // clone names.
        characterModel.name = "model";
        characterModel.transform.SetParent(parent.transform);
        characterModel.AddComponent<RoleAni>();

        // The hammer and the dart both hang from the right-hand bone and start hidden, so the
        // model prefab must contain this bone path.
        Transform hand = characterModel.transform.Find("root/Bip001/Bip001 Pelvis/Bip001 Spine/Bip001 Spine1/Bip001 Neck/Bip001 R Clavicle/Bip001 R UpperArm/Bip001 R Forearm/Bip001 R Hand");

        hammer.transform.SetParent(hand);
        hammer.transform.localPosition = Vector3.zero;
        hammer.transform.localScale = Vector3.one;
        hammer.transform.rotation = Quaternion.Euler(Vector3.zero);
        hammer.SetActive(false);
        hammer.name = "hammer";

        dart.transform.SetParent(hand);
        dart.transform.localPosition = Vector3.zero;
        dart.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        dart.transform.localRotation = Quaternion.Euler(0, 0, -180);
        dart.SetActive(false);
        dart.name = "dart";

        charaterSurperModel.name = "modelSurper";
        charaterSurperModel.transform.SetParent(parent.transform);
        charaterSurperModel.gameObject.SetActive(false);
        parent.name = "Hero_" + id;
        parent.transform.SetParent(Game.GameScene);

        // A gravity-free Rigidbody and a CharacterController (height 1.5, radius 0.6, centre 0.7)
        // are added at runtime.
        Rigidbody rigidbody = parent.AddComponent<Rigidbody>();
        rigidbody.useGravity = false;

        CharacterController controller = parent.AddComponent<CharacterController>();
        controller.stepOffset = 0.5f;
        controller.radius = 0.6f;
        controller.height = 1.5f;
        controller.center = new Vector3(0, 0.7f, 0);

        HeroController heroController = parent.AddComponent<HeroController>();
        // HeroController is added disabled, so the cached hero does not take input until something
        // enables it.
        heroController.enabled = false;

        Hero hero = parent.GetComponent<Hero>();
        characterDic.Add(id, hero);

        return hero;
    }


}
