// Stand-in for the NGUI widgets that the scripts set: each holds its fields, nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour {
	public float alpha = 1;
}

public class UISlider : MonoBehaviour {
	public float sliderValue;
}

public class UISprite : MonoBehaviour {
	public string spriteName;
}

public class UIImageButton : MonoBehaviour {
	public string normalSprite;
	public UISprite target;
}

public class UILabel : MonoBehaviour {
	public string text;
}
