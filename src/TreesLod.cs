/*
 * Splits the child trees into square blocks over a fixed area around the origin and, on a timer,
 * activates only the blocks within dist of the main camera. Start reparents the trees into block
 * objects under one shared parent, and Update toggles whole blocks rather than single trees.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreesLod : MonoBehaviour
{
    private const float worldSize = 1500;
    private Transform target;
    private static Transform parent_obj;

    public float blockSize = 100;
    public float dist = 300;

    float timer;
    private float interval = 0.3f;

    private Transform[] trees;
    List<TreesBlock> blocks;

#pragma warning disable 0649
    /// <summary>
    /// Wraps one block's Transform, so list copies of the struct still point to the same block
    /// object.
    /// </summary>
    struct TreesBlock
    {
        private Transform this_t;

        public TreesBlock(Vector3 p, Transform[] all, float size)
        {
            this_t = new GameObject().transform;
            this_t.position = p;
            this_t.SetParent(parent_obj);
            foreach (Transform a in all)
            {
                Vector3 pos = a.position - this_t.position;
                // Each block claims trees within size on x and z, so with blockSize 100 the blocks
                // are 200 units wide; a tree on a shared edge ends up in the later block.
                if (Mathf.Abs(pos.x) <= size && Mathf.Abs(pos.z) <= size)
                    a.SetParent(this_t);
            }
            SetActive(false);

            this_t.gameObject.name = "treesBlocs pos = " + this_t.position;

            if (GetCount() == 0) DestroyObj();
        }

        public void SetActive(bool v)
        {
            this_t.gameObject.SetActive(v);
        }

        public Vector3 GetPos()
        {
            return this_t.position;
        }

        public int GetCount()
        {
            return this_t.childCount;
        }

        public void DestroyObj()
        {
            Destroy(this_t.gameObject);
        }
    }
#pragma warning restore 0649

    void Start()
    {
        // With dist 300 the interval is 0.3 * 6 = 1.8 s, computed before lodBias scales dist.
        interval = 0.3f * (dist / 50);
        timer = interval * Random.value;

        parent_obj = new GameObject().transform;
        parent_obj.name = "TreesLod_" + transform.name;

        blockSize *= QualitySettings.lodBias;
        dist *= QualitySettings.lodBias;
        target = Camera.main.transform;
        blocks = new List<TreesBlock>();

        trees = new Transform[transform.childCount];
        for (int a=0;a<transform.childCount;a++) trees[a] = transform.GetChild(a);


        // With blockSize 100, centres run from -1500 to 1300 in steps of 200, giving a 15 by 15
        // grid of blocks.
        for (float x = -worldSize; x < worldSize; x += blockSize * 2)
        {
            for (float z = -worldSize; z < worldSize; z += blockSize * 2)
            {
                TreesBlock block = new TreesBlock(new Vector3(x, 0, z), trees, blockSize);
                if(block.GetCount() > 0)blocks.Add(block);
            }
        }
    }

    void Update()
    {
        // A frame longer than interval is not counted toward the timer.
        if(Time.deltaTime < interval) timer += Time.deltaTime;
        if (timer < interval) return;
        timer = 0;
        foreach (TreesBlock t in blocks)
        {
            t.SetActive(Vector3.Distance(t.GetPos(), target.position) < dist);
        }
    }
}
