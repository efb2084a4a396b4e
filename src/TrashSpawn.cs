using UnityEngine;

public class TrashSpawn : MonoBehaviour
{
    public GameObject trash;
    public int numToSpawn;
    private int spawned;
    private Vector3 spawnPos;

    private Vector3 center;
    private Vector3 size;

    // Start is called before the first frame update
    void Start()
    {
        center = gameObject.transform.position;
        // The local scale is used as the spawn area. For example, a scale of (10, 4) spans x ±5
        // and y ±2.
        size = transform.localScale;

        while (spawned < numToSpawn)
        {
            // Subtracting center.z puts every piece at z = 0.
            spawnPos = center + new Vector3(Random.Range(-size.x / 2, size.x / 2), Random.Range(-size.y / 2, size.y / 2), -center.z);
            Instantiate(trash, spawnPos, Quaternion.identity);
            spawned++;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
