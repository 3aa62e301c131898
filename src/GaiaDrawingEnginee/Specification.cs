namespace GaiaDrawingEnginee
{
    /// <summary>Plan size of an element: Length along its wall or x, Width across it.</summary>
    public class Specification2
    {
        public int Length { get; set; }

        public int Width { get; set; }
    }

    /// <summary>Plan size and height of an element, in plan units unless named a display size.</summary>
    public class Specification3 : Specification2
    {
        public int Height { get; set; }

        internal Specification3 Copy()
        {
            return new Specification3 { Length = Length, Width = Width, Height = Height };
        }
    }
}
