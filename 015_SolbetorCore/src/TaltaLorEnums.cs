/*
 * Shared enums, flag sets and int-change delegates for camera, screen, physics, movement,
 * mechanics, input, anchoring and game flow. Several enums declare alias members that reuse an
 * earlier value: both names compare equal, and Enum.ToString may print either one. The flag enums
 * give each member one bit, so members combine with bitwise OR.
 */
namespace Solbetor.Core
{
    /// <summary>
    /// 카메라 모드
    /// </summary>
    public enum TaltaLorCameraModeEnum
    {
        /// <summary>
        /// 카메라가 앞에 있는 타겟을 향해 움직입니다.
        /// </summary>
        LookAt,

        /// <summary>
        /// LookAt 반대
        /// </summary>
        LookAtInverted,

        /// <summary>
        /// 카메라가 바라보는 방향을 따라 움직입니다.
        /// </summary>
        CameraForward,
        
        /// <summary>
        /// CameraForward 반대
        /// </summary>
        CameraForwardInverted,
        
        /// <summary>
        /// LookAt variants whose names say the Y axis is ignored; the second one runs in the
        /// inverted direction.
        /// </summary>
        LookAtIgnoreAxisY,
        LookAtIgnoreAxisYInverted,

        /// <summary>
        /// The rotation is left to other code.
        /// </summary>
        Manual
    }

	/// <summary>
	/// Six axis directions, each positive member followed by its negative, with values 0 to 5 in
	/// the order Up, Down, Forward, Back, Right, Left.
	/// </summary>
	public enum TaltaLorVectorUpwardsEnum
	{
        /// <summary>
        /// +1
        /// </summary>
		Up,          // left-handed: cross(fwd, right)

        /// <summary>
        /// -1
        /// </summary>
		Down,

        /// <summary>
        /// +1
        /// </summary>
		Forward,     // left-handed: cross(right, up)
        
        /// <summary>
        /// -1
        /// </summary>
		Back,

        /// <summary>
        /// +1
        /// </summary>
		Right,       // left-handed: cross(up, fwd)

        /// <summary>
        /// -1
        /// </summary>
		Left,
	}
    
    /// <summary>
    /// Landscape is 0, so it is the value of any field of this type that was never set.
    /// </summary>
    public enum TaltaLorScreenOrientation
    {
        Landscape,

        Portrait,
    }

    /// <summary>
    /// Resolution presets from largest to smallest; FullHd is 0 and is the value of an unset field.
    /// </summary>
    public enum TaltaLorScreenResolution
    {
        /// <summary>
        /// FullHd
        /// </summary>
        FullHd,

        /// <summary>
        /// Hd
        /// </summary>
        Hd,

        /// <summary>
        /// Sd
        /// </summary>
        Sd
    }

    /// <summary>
    /// 물리 타입
    /// </summary>
    public enum TaltaLorPhysicsType
    {
        /// <summary>
        /// RayCast (0) and Overlaps (1) are the only distinct values; every other name resolves to
        /// one of them.
        /// </summary>
        RayCast,
        
        Overlaps,

        // Other names in use: a ray cast weapon sets Physics2D, an overlap weapon Physics3D.
        Physics2D = RayCast,
        Physics3D = Overlaps,
        /// <summary>
        /// A third alias, which like Physics3D resolves to 1.
        /// </summary>
        Overlap = Overlaps
    }
    
    /// <summary>
    /// Two update modes, Normal as 0 and Fixed as 1.
    /// </summary>
    public enum TaltaLorUpdateMode
    {
        Normal,
        Fixed
    }
    
    /// <summary>
    /// Capability bits, combined with | and tested with &amp; or HasFlag. The highest bit used is
    /// 30, so every value stays positive in a signed int.
    /// </summary>
    [System.Flags]
    public enum TaltaLorCapabilityMechanicFlags
    {
        /// <summary>
        /// None is 0 and matches no bit, so HasFlag(None) returns true for any value.
        /// </summary>
        None                        = 0,
        CanAim                      = 1 << 0,
        LookingMode                 = 1 << 1,
        CanWalk                     = 1 << 2,
        CanRun                      = 1 << 3,
        CanSprint                   = 1 << 4,
        // Move, Jump and Gravity name the slots Capability6 to Capability8.
        Move                        = 1 << 5,
        Jump                        = 1 << 6,
        Gravity                     = 1 << 7,
        /// <summary>
        /// These equal Move, Jump and Gravity, so either name sets the same bit: Move | Capability7
        /// is 32 + 64 = 96, the same as Move | Jump.
        /// </summary>
        Capability6                 = 1 << 5,
        Capability7                 = 1 << 6,
        Capability8                 = 1 << 7,
        /// <summary>
        /// Capability9 onward are unnamed slots for bits 8 to 30, each numbered one above its bit
        /// position.
        /// </summary>
        Capability9                 = 1 << 8,
        Capability10                = 1 << 9,
        Capability11                = 1 << 10,
        Capability12                = 1 << 11,
        Capability13                = 1 << 12,
        Capability14                = 1 << 13,
        Capability15                = 1 << 14,
        Capability16                = 1 << 15,
        Capability17                = 1 << 16,
        Capability18                = 1 << 17,
        Capability19                = 1 << 18,
        Capability20                = 1 << 19,
        Capability21                = 1 << 20,
        Capability22                = 1 << 21,
        Capability23                = 1 << 22,
        Capability24                = 1 << 23,
        Capability25                = 1 << 24,
        Capability26                = 1 << 25,
        Capability27                = 1 << 26,
        Capability28                = 1 << 27,
        Capability29                = 1 << 28,
        Capability30                = 1 << 29,
        Capability31                = 1 << 30
    }

    /// <summary>
    /// RootDefaultMechanics, RootMeleeMechanics and RootRangedMechanics correspond by name to the
    /// Default, Melee and Ranged flag sets. The four sets are passed together to
    /// ITaltaLorMechanicFlags.Change.
    /// </summary>
    [System.Flags]
    public enum TaltaLorRootMechanicFlags
    {
        /// <summary>
        /// None is 0 and selects no root group; combine the named bits with | to select several at
        /// once.
        /// </summary>
        None                        = 0,
        
        RootDefaultMechanics        = 1 << 0,
        
        RootMeleeMechanics          = 1 << 1,
        
        RootRangedMechanics         = 1 << 2,

        /// <summary>
        /// RootMechanic4 to RootMechanic31 are spare slots for bits 3 to 30, each numbered one
        /// above its bit position.
        /// </summary>
        RootMechanic4               = 1 << 3,
        
        RootMechanic5               = 1 << 4,
        
        RootMechanic6               = 1 << 5,

        RootMechanic7               = 1 << 6,

        RootMechanic8               = 1 << 7,

        RootMechanic9               = 1 << 8,

        RootMechanic10              = 1 << 9,

        RootMechanic11              = 1 << 10,

        RootMechanic12              = 1 << 11,
        
        RootMechanic13              = 1 << 12,

        RootMechanic14              = 1 << 13,

        RootMechanic15              = 1 << 14,

        RootMechanic16              = 1 << 15,

        RootMechanic17              = 1 << 16,

        RootMechanic18              = 1 << 17,

        RootMechanic19              = 1 << 18,

        RootMechanic20              = 1 << 19,
        
        RootMechanic21              = 1 << 20,

        RootMechanic22              = 1 << 21,

        RootMechanic23              = 1 << 22,

        RootMechanic24              = 1 << 23,

        RootMechanic25              = 1 << 24,

        RootMechanic26              = 1 << 25,

        RootMechanic27              = 1 << 26,

        RootMechanic28              = 1 << 27,
        
        RootMechanic29              = 1 << 28,

        RootMechanic30              = 1 << 29,

        RootMechanic31              = 1 << 30
    }
    
    [System.Flags]
    public enum TaltaLorDefaultMechanicFlags
    {
        /// <summary>
        /// None is 0; the three Entry members hold bits 0 to 2.
        /// </summary>
        None                        = 0,
        EntryDefaultMechanic        = 1 << 0,
        EntryChopperMechanic        = 1 << 1,
        EntryWateringCanMechanic    = 1 << 2,
        /// <summary>
        /// DefaultMechanic4 onward are spare slots for bits 3 to 30, numbered like the other sets
        /// so that each name is its bit position plus one.
        /// </summary>
        DefaultMechanic4            = 1 << 3,
        DefaultMechanic5            = 1 << 4,
        DefaultMechanic6            = 1 << 5,
        DefaultMechanic7            = 1 << 6,
        DefaultMechanic8            = 1 << 7,
        DefaultMechanic9            = 1 << 8,
        DefaultMechanic10           = 1 << 9,
        DefaultMechanic11           = 1 << 10,
        DefaultMechanic12           = 1 << 11,
        DefaultMechanic13           = 1 << 12,
        DefaultMechanic14           = 1 << 13,
        DefaultMechanic15           = 1 << 14,
        DefaultMechanic16           = 1 << 15,
        DefaultMechanic17           = 1 << 16,
        DefaultMechanic18           = 1 << 17,
        DefaultMechanic19           = 1 << 18,
        DefaultMechanic20           = 1 << 19,
        DefaultMechanic21           = 1 << 20,
        DefaultMechanic22           = 1 << 21,
        DefaultMechanic23           = 1 << 22,
        DefaultMechanic24           = 1 << 23,
        DefaultMechanic25           = 1 << 24,
        DefaultMechanic26           = 1 << 25,
        DefaultMechanic27           = 1 << 26,
        DefaultMechanic28           = 1 << 27,
        DefaultMechanic29           = 1 << 28,
        DefaultMechanic30           = 1 << 29,
        DefaultMechanic31           = 1 << 30
    }
    
    [System.Flags]
    public enum TaltaLorMeleeMechanicFlags
    {
        /// <summary>
        /// None is 0; the six named melee bits, 0 to 5, cover unarmed, one-handed left or right,
        /// two-handed and two dual-wield mixes.
        /// </summary>
        None                            = 0,
        MeleeUnarmedMechanic            = 1 << 0,
        MeleeOneHandedLeftMechanic      = 1 << 1,
        MeleeOneHandedRightMechanic     = 1 << 2,
        MeleeTwoHandedMechanic          = 1 << 3,
        MeleeDualWieldMix1Mechanic      = 1 << 4,
        MeleeDualWieldMix2Mechanic      = 1 << 5,
        /// <summary>
        /// MeleeMechanic7 onward are spare slots for bits 6 to 30.
        /// </summary>
        MeleeMechanic7                  = 1 << 6,
        MeleeMechanic8                  = 1 << 7,
        MeleeMechanic9                  = 1 << 8,
        MeleeMechanic10                 = 1 << 9,
        MeleeMechanic11                 = 1 << 10,
        MeleeMechanic12                 = 1 << 11,
        MeleeMechanic13                 = 1 << 12,
        MeleeMechanic14                 = 1 << 13,
        MeleeMechanic15                 = 1 << 14,
        MeleeMechanic16                 = 1 << 15,
        MeleeMechanic17                 = 1 << 16,
        MeleeMechanic18                 = 1 << 17,
        MeleeMechanic19                 = 1 << 18,
        MeleeMechanic20                 = 1 << 19,
        MeleeMechanic21                 = 1 << 20,
        MeleeMechanic22                 = 1 << 21,
        MeleeMechanic23                 = 1 << 22,
        MeleeMechanic24                 = 1 << 23,
        MeleeMechanic25                 = 1 << 24,
        MeleeMechanic26                 = 1 << 25,
        MeleeMechanic27                 = 1 << 26,
        MeleeMechanic28                 = 1 << 27,
        MeleeMechanic29                 = 1 << 28,
        MeleeMechanic30                 = 1 << 29,
        MeleeMechanic31                 = 1 << 30
    }
    
    [System.Flags]
    public enum TaltaLorRangedMechanicFlags
    {
        None                            = 0,
        /// <summary>
        /// Only the bow, bit 0 with value 1, is named; RangedMechanic2 onward are spare slots for
        /// bits 1 to 30.
        /// </summary>
        RangedBowMechanic               = 1 << 0,
        RangedMechanic2                 = 1 << 1,
        RangedMechanic3                 = 1 << 2,
        RangedMechanic4                 = 1 << 3,
        RangedMechanic5                 = 1 << 4,
        RangedMechanic6                 = 1 << 5,
        RangedMechanic7                 = 1 << 6,
        RangedMechanic8                 = 1 << 7,
        RangedMechanic9                 = 1 << 8,
        RangedMechanic10                = 1 << 9,
        RangedMechanic11                = 1 << 10,
        RangedMechanic12                = 1 << 11,
        RangedMechanic13                = 1 << 12,
        RangedMechanic14                = 1 << 13,
        RangedMechanic15                = 1 << 14,
        RangedMechanic16                = 1 << 15,
        RangedMechanic17                = 1 << 16,
        RangedMechanic18                = 1 << 17,
        RangedMechanic19                = 1 << 18,
        RangedMechanic20                = 1 << 19,
        RangedMechanic21                = 1 << 20,
        RangedMechanic22                = 1 << 21,
        RangedMechanic23                = 1 << 22,
        RangedMechanic24                = 1 << 23,
        RangedMechanic25                = 1 << 24,
        RangedMechanic26                = 1 << 25,
        RangedMechanic27                = 1 << 26,
        RangedMechanic28                = 1 << 27,
        RangedMechanic29                = 1 << 28,
        RangedMechanic30                = 1 << 29,
        RangedMechanic31                = 1 << 30
    }
    
    /// <summary>
    /// Results with values 0 to 3 in declaration order, so Break and Stop compare above Continue.
    /// </summary>
    public enum TaltaLorDispatchResult
    {
        /// <summary>
        /// 아무것도 없음
        /// </summary>
        None,
        
        /// <summary>
        /// 이어서 계속 시도
        /// </summary>
        Continue,
        
        /// <summary>
        /// 현재 작업 중지
        /// </summary>
        Break,
        
        /// <summary>
        /// 모든 작업 종료
        /// </summary>
        Stop,
    }
    
    /// <summary>
    /// 플레이어 이동 mode
    /// </summary>
    public enum TaltaLorMoveSpeedMode
    {
        /// <summary>
        /// 우리가 생각하는 캐릭터 이동 모드로, 캐릭터의 방향에 따라 움직입니다, 기존의 캐릭터 이동 형태
        /// </summary>
        Run,
        
        /// <summary>
        /// 빠르게
        /// </summary>
        Sprint,
        
        /// <summary>
        /// Walk has value 2 and comes after Run and Sprint.
        /// </summary>
        Walk
    }

    /// <summary>
    /// 마우스 버튼 얻기
    /// </summary>
    public enum TaltaLorMouseButtonEnum
    {
        /// <summary>
        /// The values 0, 1 and 2 match the button indices that Unity's Input.GetMouseButton takes,
        /// so a member can be cast to int and passed straight in.
        /// </summary>
        Primary = 0,
        Secondary = 1,
        Middle = 2,
    }

    /// <summary>
    /// Three distinct modes, 0 to 2. None is an alias of Default and KeepSceneObject an alias of
    /// Scene.
    /// </summary>
    public enum TaltaLorInstantiateMode
    {
        Default,
        Runtime,
        Scene,
        None = Default,
        KeepSceneObject = Scene,
    }
    
    /// <summary>
    /// Change callback that receives the new value first and the previous value second, as
    /// TaltaLorTimeStorage raises it.
    /// </summary>
    public delegate void TaltaLorIntChangedDelegate(int newValue, int prevValue);

    /// <summary>
    /// Increase callback that receives the new value and the amount added; a step of 30 from 100
    /// passes (130, 30).
    /// </summary>
    public delegate void TaltaLorIntIncreaseDelegate(int newValue, int range);

    /// <summary>
    /// Decrease counterpart with the same order of new value, then amount.
    /// </summary>
    public delegate void TaltaLorIntDecreaseDelegate(int newValue, int range);
    
    /// <summary>
    /// The values form a bit pattern: Both is 3, equal to LandingPoint | TrajectoryLine, so testing
    /// one display with &amp; on the int also matches Both.
    /// </summary>
    public enum TaltaLorThrowTrajectoryDisplayMode
    {
        None = 0,
        
        LandingPoint = 1,
        
        TrajectoryLine = 2,
        
        Both = 3
    }

    /// <summary>
    /// Only Velocity (0) and Looking (1) are distinct values; every other member below resolves to
    /// one of the two.
    /// </summary>
    public enum TaltaLorRotationMode
    {
        Velocity,

        Looking,

        // Other names in use for the same two modes: aiming callers pick a Looking name (face
        // the look direction), the others a Velocity name (face the move direction).
        Normal = Velocity,
        Yaw2D = Velocity,
        LookingDirection = Velocity,
        Alignment = Looking,
        Full3D = Looking,
        PlayerOrientationToLookingDirection = Looking,
        OrientTowardsOChar = Looking
    }
    
    /// <summary>
    /// Nine anchors ordered by column, centre then left then right, each from top to bottom, with
    /// values 0 to 8.
    /// </summary>
    public enum TaltaLorAnchorEnum
    {
        // Center Ancker
        AnchorCenterTop,
        AnchorCenterMiddle,
        AnchorCenterBottom,
        
        // Left Ancker
        AnchorLeftTop,
        AnchorLeftMiddle,
        AnchorLeftBottom,
        
        // right Ancker
        AnchorRightTop,
        AnchorRightMiddle,
        AnchorRightBottom,

        // Row-column names for the same nine anchors.
        upLeft = AnchorLeftTop,
        /// <summary>
        /// The row-column aliases share those values: upCenter equals AnchorCenterTop, 0, and
        /// upLeft equals AnchorLeftTop, 3.
        /// </summary>
        upCenter = AnchorCenterTop,
        upRight = AnchorRightTop,
        middleLeft = AnchorLeftMiddle,
        middleCenter = AnchorCenterMiddle,
        middleRight = AnchorRightMiddle,
        downLeft = AnchorLeftBottom,
        downCenter = AnchorCenterBottom,
        downRight = AnchorRightBottom
    }

    /// <summary>
    /// Game phases with spaced values: None 0, Starting 1, Play 10, Pause 20, Win 30, Lose 40,
    /// Finishing 100. Comparisons with &lt; or &gt; follow the declared order.
    /// </summary>
    public enum TaltaLorGameCycleEnum
    {
        None,
        Starting,
        Play = 10,
        Pause = 20,
        Win = 30,
        Lose = 40,
        Finishing = 100
    }
}
