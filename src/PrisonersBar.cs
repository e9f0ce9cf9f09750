/*
 * Displays the prisoner count formatted by NumberConverter. It registers itself as the instance in
 * Awake and looks up its Text child on the first update.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrisonersBar : IxdeniaBehaviour
{
    public static PrisonersBar instance;
    Text prisonersText;

    void Awake()
    {
        instance = this;
    }

    public void SetPrisonersText(IxdeniaNumber prisoners)
    {
        if (prisonersText == null)
        {
            prisonersText = GetText("Text");
        }
        prisonersText.text = NumberConverter.Convert(prisoners);
    }

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
    {

    }
}
