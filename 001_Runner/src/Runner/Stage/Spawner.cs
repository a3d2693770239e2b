/*
 * Builds the level one module at a time: when a collider on a layer in m_collisionMask enters this
 * trigger, Spawn places a prefab at its position if that point is at least minimunDistance from
 * the previous spawn. PickModule draws from the tutorial, easy or hard lists based on tutorial
 * state and UserData.GetMetters(). The two newest modules sit in a shared pair of slots that
 * SpawnContinue can replace. Start creates those slots, so it must run before any spawn.
 */
using UnityEngine;

namespace Runner.Stage
{
    [RequireComponent(typeof(Collider2D))]
    public class Spawner : MonoBehaviour
    {
        [SerializeField] private GameObject[] m_modulePRFB_Tutorial;
        [SerializeField] private GameObject[] m_modulePRFB_Easy;
        [SerializeField] private GameObject[] m_modulePRFB_Hard;
        [SerializeField] private GameObject[] m_modulePRFB_Continue;
        [SerializeField] private int mettersToHardModules;
        [SerializeField] private float m_minimunDistance;
        [SerializeField] private LayerMask m_collisionMask;
        [SerializeField] private GameObject initalModule;

        /// <summary>
        /// Starts at the zero vector, so a spawn point nearer than minimunDistance to the origin is
        /// skipped, even on the first spawn.
        /// </summary>
        private Vector3 m_lastSpawn;
        private int RandomModule = 0;

        /// <summary>
        /// Slot 0 holds the older and slot 1 the newer of the two most recent modules; Start puts
        /// initalModule in slot 0, and slot 1 stays null until the first successful Spawn.
        /// </summary>
        private GameObject[] _modulesTemp;
        private int _tempIndex = 0;
		private int _lastDistance = 1000;
        public float minimunDistance
        {
            get
            {
                return m_minimunDistance;
            }
        }

        public Vector3 lastSpawn
        {
            get
            {
                return m_lastSpawn;
            }
        }

        void Start ()
        {
            _modulesTemp = new GameObject[2];
            saveModule(initalModule);
	    }

        void OnTriggerEnter2D(Collider2D other)
        {
            if ((m_collisionMask.value & (1 << other.gameObject.layer)) > 0)
            {
                Spawn(other.transform.position);
            }
        }

        public void Spawn(Vector3 sp)
        {
            GameObject module = PickModule();
            if(module != null)
            {
                // Example: with minimunDistance 10 and the last spawn at x 20, a point at x 28 is
                // 8 away and is ignored, so m_lastSpawn does not move either.
                if((sp - lastSpawn).magnitude >= minimunDistance)
                {
                    GameObject instance = Instantiate(module, sp, module.transform.rotation) as GameObject;
                    m_lastSpawn = sp;
                    saveModule(instance);
                }
            }
        }

        public void SpawnContinue(Vector3 sp, int index)
        {
            GameObject module = PickContinueModule();
            if(module != null)
            {
                GameObject instance = Instantiate(module, sp, module.transform.rotation) as GameObject;
                // index must be 0 or 1; the module in that slot is destroyed at once and the
                // continue module takes its place, so the other slot is untouched.
                DestroyImmediate(_modulesTemp[index]);
                _modulesTemp[index] = instance;
            }
        }

        private void saveModule(GameObject mod)
        {
            if(_tempIndex < 2)
            {
                _modulesTemp[_tempIndex] = mod;
                _tempIndex++;
            }
            else
            {
                // Once both slots are full, the older module only leaves the pair and is not
                // destroyed here; the new one becomes slot 1.
                _modulesTemp[0] = _modulesTemp[1];
                _modulesTemp[1] = mod;
            }
        }

        public GameObject[] getModulesInstantiated()
        {
            return _modulesTemp;
        }
        private GameObject PickContinueModule()
        {
            GameObject ret = null;

            if (m_modulePRFB_Continue.Length > 0)
            {
                ret = m_modulePRFB_Continue[Random.Range(0, m_modulePRFB_Continue.Length)];
            }

            return ret;
        }

        private GameObject PickModule()
        {
            GameObject ret = null;

            if (UserData.GetTutorialState())
            {
                if ((int)UserData.TutorialStep <= m_modulePRFB_Tutorial.Length - 1)
                {
                    if (m_modulePRFB_Tutorial.Length > 0)
                    {
                        ret = m_modulePRFB_Tutorial[(int)UserData.TutorialStep];
                    }
                }
                else
                {
                    // Past the last tutorial prefab the tutorial is switched off and saved, and
                    // the check below then picks a regular module in this same call.
                    UserData.SetTutorialState(false);
                    PlayerPrefs.SetString("Tutorial", "Showed");
                }
            }

            if (!UserData.GetTutorialState())
            {
                // The upper bound is exclusive, so this yields 1 to 9: past the hard threshold, 1
                // to 5 (five in nine) picks easy and 6 to 9 (four in nine) picks hard.
                RandomModule = Random.Range(1, 10);

                if (this.mettersToHardModules > UserData.GetMetters())
                {
                    if (m_modulePRFB_Easy.Length > 0)
                    {
                        ret = m_modulePRFB_Easy[Random.Range(0, m_modulePRFB_Easy.Length)];
                    }
                }
                else if(this.mettersToHardModules <= UserData.GetMetters())
                {
                    if (RandomModule >= 1 && RandomModule <= 5)
                    {

                        if (m_modulePRFB_Easy.Length > 0)
                        {
                            ret = m_modulePRFB_Easy[Random.Range(0, m_modulePRFB_Easy.Length)];
                        }
                    }
                    else if (RandomModule > 5 && RandomModule <= 10)
                    {

                        if (m_modulePRFB_Hard.Length > 0)
                        {
                            ret = m_modulePRFB_Hard[Random.Range(0, m_modulePRFB_Hard.Length)];
                        }
                    }
                }
            }
           
            return ret;
        }
    }
}
