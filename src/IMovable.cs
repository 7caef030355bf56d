/// <summary>
/// A war object that walks; found by name with GetInterface("IMovable").
/// </summary>
public interface IMovable
{
	float Accelerate { get; set; }

	Directions Direction { get; }

	void Move(float accelerate);
}
