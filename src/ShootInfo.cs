/*
 * Describes one shot on goal as a start position, a goal target, an effect, a target type and a
 * time value, built either from explicit values or by drawing random values for a given shot kind.
 * ShootInfo has three constructors: one takes every value, one is keyed by TRAINING_SHOOT and one
 * by SHOOT_TYPE. The two random constructors share one static System.Random and both move a
 * MID_CENTER target to BOT_CENTER. SerializableShootInfo and TrainingShoot hold a time and a shot
 * kind as serializable data and rebuild a ShootInfo through the matching constructor.
 * TrainingShoot can also pick that kind and time at random from a training mode and a spread
 * value.
 */
using UnityEngine;

public class ShootInfo {
    /// <summary>
    /// Comes from each constructor's time argument and is read back through GetTime; after
    /// construction only SetTime changes it.
    /// </summary>
    private float timeToTarget;

    private INIT_POSITION initPos;
    private GOAL_TARGET goalTarget;
    private EFFECT_TYPE effect;
    private TARGET_TYPE targetType;
    private SHOOT_TYPE shootType;
	/// <summary>
	/// Only the TRAINING_SHOOT constructor assigns this. Shots built by the other two constructors
	/// keep the enum's zero value, and ToString prints that zero value.
	/// </summary>
	private TRAINING_SHOOT trainingShoot;
    // One generator for every shot: unseeded ones made in the same millisecond share a seed.
    private static readonly System.Random _random = new System.Random();

    /// <summary>
    /// Takes every value as given and always sets targetType to FAR. It does not move MID_CENTER to
    /// BOT_CENTER, and trainingShoot keeps its zero value.
    /// </summary>
    public ShootInfo(float time, INIT_POSITION init, GOAL_TARGET target, EFFECT_TYPE effect,SHOOT_TYPE type) {
        this.initPos = init;
        this.timeToTarget = time;
        this.goalTarget = target;
        this.effect = effect;
        this.shootType = type;
        this.targetType = TARGET_TYPE.FAR;
    }

		/// <summary>
		/// rnd.Next excludes its upper bound, so Next(1, 10) yields 1 to 9. shootType is never set
		/// here and stays at the enum's zero value. The default case assigns nothing, so position,
		/// target, effect and target type keep their zero values, and only time and trainingShoot
		/// are filled in.
		/// </summary>
		public ShootInfo(float time, TRAINING_SHOOT trainingShoot)
		{
			this.timeToTarget = time;
			System.Random rnd = _random;
			float r = 0f;
			this.trainingShoot = trainingShoot;
			switch (trainingShoot) {
			case TRAINING_SHOOT.CR7:

				//Tiro sin estudiar
				this.initPos =            (INIT_POSITION) rnd.Next (0, 6);
				// A goal target drawn this way is never the enum's zero value, and it is never 10
				// or above.
				this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
				this.effect =             EFFECT_TYPE.TOPSPIN;
				// Draws one of the first three TARGET_TYPE values. Only a FAR result can be
				// promoted to CLOSE after the switch.
				this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;

			case TRAINING_SHOOT.ROBERTO_CARLOS:
				this.initPos =            (INIT_POSITION)rnd.Next(0,6);
				// This coin flip uses UnityEngine.Random rather than _random, so it follows
				// Unity's generator state. A value below 0.5 picks TOP_LEFT.
				r = UnityEngine.Random.Range (0f,1f);
				if (r < 0.5f)
					this.goalTarget = GOAL_TARGET.TOP_LEFT;
				else
					this.goalTarget = GOAL_TARGET.TOP_RIGHT;
				this.effect = EFFECT_TYPE.TRIVELA;
				this.targetType = TARGET_TYPE.FAR;
				break;

			case TRAINING_SHOOT.ROBERTO_CARLOS_2:
				//Idem anterior pero se conserva el efecto.
				this.initPos =            (INIT_POSITION)rnd.Next(0,6);
				r = UnityEngine.Random.Range (0f,1f);
				if (r < 0.5f)
					this.goalTarget = GOAL_TARGET.TOP_LEFT;
				else
					this.goalTarget = GOAL_TARGET.TOP_RIGHT;
				// Draws the same way as ROBERTO_CARLOS, but the effect is ROBERTOCARLOS instead of
				// TRIVELA.
				this.effect = EFFECT_TYPE.ROBERTOCARLOS;
				this.targetType = TARGET_TYPE.FAR;
				break;
			case TRAINING_SHOOT.TIRO_FUERTE:
				//Tiro sin estudiar
				this.initPos =            (INIT_POSITION) rnd.Next (0, 6);
				this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
				this.effect =             EFFECT_TYPE.TOPSPIN;
				this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;

			case TRAINING_SHOOT.FALTA_MESSI:
				//Tiro sin estudiar
				this.initPos =            (INIT_POSITION) rnd.Next (0, 6);
				this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
				this.effect =             EFFECT_TYPE.DRIVEN;
				this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;

			case TRAINING_SHOOT.PENALTI_PARADA:
				// Start positions 6 to 8 come only from this case in this constructor; most other
				// cases draw 0 to 5.
				this.initPos =            (INIT_POSITION) rnd.Next (6, 9);
				this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
				this.effect =             EFFECT_TYPE.NONE;
				this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;

			case TRAINING_SHOOT.INTERIOR_DCHA:
				this.initPos =            (INIT_POSITION) rnd.Next (0, 6);
				this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
				this.effect =             EFFECT_TYPE.CURVE;
				this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;

			case TRAINING_SHOOT.INTERIOR_IZQ:
				this.initPos =            (INIT_POSITION) rnd.Next (0, 6);
				this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
				this.effect =             EFFECT_TYPE.TRIVELA;
				this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;
			//Tipos de tiro bajo demanda:
				case TRAINING_SHOOT.INTERIOR_2:
							this.initPos =            (INIT_POSITION) rnd.Next (0, 6);
				this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
				// The effect is drawn from values 0 to 4, so values from 5 upward never come from
				// this case.
				this.effect =             (EFFECT_TYPE) rnd.Next (0, 5);
				this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;
				case TRAINING_SHOOT.INTERIOR_FUERTE_IZQ:
					// Draws start positions from the whole range 0 to 8, the same range as the
					// SHOOT_TYPE constructor's default case.
					this.initPos =            (INIT_POSITION) rnd.Next (0, 9);
					this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
					this.effect =             EFFECT_TYPE.CURVE;
					this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;
				case TRAINING_SHOOT.INTERIOR_FUERTE_DCHA:
					this.initPos =            (INIT_POSITION) rnd.Next (0, 9);
					this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
					this.effect =             EFFECT_TYPE.TOPSPIN;
					this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;
				case TRAINING_SHOOT.EMPEINE_FUERTE_IZQ:
					this.initPos =            (INIT_POSITION) rnd.Next (0, 6);
					this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
					this.effect =             EFFECT_TYPE.DRIVEN;
					this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;
				case TRAINING_SHOOT.EMPEINE_FUERTE_DER:
					this.initPos =            (INIT_POSITION) rnd.Next (0, 6);
					this.goalTarget =         (GOAL_TARGET) rnd.Next (1, 10);
					this.effect =             EFFECT_TYPE.CURVE;
					this.targetType = (TARGET_TYPE) rnd.Next (0, 3);
				break;
				//Fin tipos de tiro bajos demanda

				default:
				// Any TRAINING_SHOOT value not listed above ends up here and leaves the shot at
				// zero values.
				break;
			}

			// Both random constructors make this substitution, so neither returns a MID_CENTER
			// target. SetTarget can still set one later.
			if (goalTarget == GOAL_TARGET.MID_CENTER)
				goalTarget = GOAL_TARGET.BOT_CENTER;
		
			// A FAR shot becomes CLOSE when the start and target indices line up. Either both are
			// multiples of 3, for example start 3 and target 6. Or start + 1 and target − 1 are
			// both multiples of 3, for example start 2 and target 4. This runs after the remap
			// above, so it sees the substituted target.
			if (targetType == TARGET_TYPE.FAR) {
				if ((((int)initPos % 3 == 0) && ((int)goalTarget %3==0)) ||
					((((int)initPos + 1) % 3 == 0) && ((int)goalTarget - 1)%3 == 0))
					this.targetType = TARGET_TYPE.CLOSE;
			}
		}

    /// <summary>
    /// Like the training constructor, this one draws with the shared _random. It also sets
    /// shootType and leaves trainingShoot at its zero value, and it has no FAR-to-CLOSE promotion
    /// step.
    /// </summary>
    public ShootInfo(float time, SHOOT_TYPE type) {
        System.Random rnd = _random;
        this.timeToTarget = time;

        switch(type) {
            case SHOOT_TYPE.CABEZA:
                // Headers start from positions 3 to 5 only.
                this.initPos = (INIT_POSITION)rnd.Next(3,6);
                this.goalTarget = (GOAL_TARGET)rnd.Next(1, 10);
                this.effect =  EFFECT_TYPE.NONE;
                // From MID_LEFT, any target among BOT_RIGHT, MID_RIGHT and TOP_RIGHT limits the
                // target type to the first two values. Every other pairing draws from all three.
                if (this.initPos == INIT_POSITION.MID_LEFT) {
                    if(this.goalTarget == GOAL_TARGET.BOT_RIGHT ||
                       this.goalTarget == GOAL_TARGET.MID_RIGHT ||
                       this.goalTarget == GOAL_TARGET.TOP_RIGHT) {
                           // Next(0, 2) returns only 0 or 1, so the third TARGET_TYPE value cannot
                           // occur here.
                           this.targetType = (TARGET_TYPE)rnd.Next(0,2);
                       } 
                    else 
                        this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                   
                } else if (initPos == INIT_POSITION.MID_RIGHT) {
                    if(this.goalTarget == GOAL_TARGET.BOT_LEFT ||
                       this.goalTarget == GOAL_TARGET.MID_LEFT ||
                       this.goalTarget == GOAL_TARGET.TOP_LEFT) {
                           this.targetType = (TARGET_TYPE)rnd.Next(0,2);
                       } 
                    else 
                        this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                   
                } else {
                    this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                }
                break;

            case SHOOT_TYPE.COLOCADO_DER:
                this.initPos = INIT_POSITION.FAR_RIGHT;
                this.goalTarget = (GOAL_TARGET)rnd.Next(1, 10);
                this.effect = EFFECT_TYPE.TRIVELA;
                this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                break;

            case SHOOT_TYPE.COLOCADO_IZQ:
                this.initPos = INIT_POSITION.FAR_LEFT;
                this.goalTarget = (GOAL_TARGET)rnd.Next(1, 10);
                
                this.effect = EFFECT_TYPE.CURVE;
                this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                break;

            case SHOOT_TYPE.FUERA_AREA:
                // Start positions are 0 to 2. Only the FAR_LEFT start, paired with a right-side
                // target, narrows the target type to the first two values.
                this.initPos = (INIT_POSITION) rnd.Next(0,3);
                this.goalTarget = (GOAL_TARGET) rnd.Next(1,10);
                this.effect = EFFECT_TYPE.NONE;
                if (this.initPos == INIT_POSITION.FAR_LEFT) {
                    if(this.goalTarget == GOAL_TARGET.BOT_RIGHT ||
                       this.goalTarget == GOAL_TARGET.MID_RIGHT ||
                       this.goalTarget == GOAL_TARGET.TOP_RIGHT) {
                           this.targetType = (TARGET_TYPE)rnd.Next(0,2);
                       } 
                    else 
                        this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                   
                } else  {
                    this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                }
                break;

            case SHOOT_TYPE.INTERIOR_DER:
                // C# scopes a switch-section local to the whole switch block. INTERIOR_IZQ below
                // reuses this init without declaring it, so renaming or moving this declaration
                // breaks that case. Here init is 1 or 2.
                int init = rnd.Next(1, 3);
                this.initPos = (INIT_POSITION) init;
                this.goalTarget = (GOAL_TARGET)rnd.Next(1, 10);
                
                this.effect = EFFECT_TYPE.TRIVELA;
                this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                break;

            case SHOOT_TYPE.INTERIOR_IZQ:
                // Gives start position 0 or 1, one lower than INTERIOR_DER.
                init = rnd.Next(0, 2);
                this.initPos = (INIT_POSITION) init;
                this.goalTarget = (GOAL_TARGET)rnd.Next(1, 10);
                
                this.effect = EFFECT_TYPE.CURVE;
                this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                break;
                
            case SHOOT_TYPE.PENALTI:
                this.initPos = INIT_POSITION.CLOSE_CENTER;
                this.goalTarget = (GOAL_TARGET)rnd.Next(1, 10);
                this.effect = EFFECT_TYPE.NONE;
                this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                break;

            case SHOOT_TYPE.REMATE:
                this.initPos = (INIT_POSITION) rnd.Next(0,3);
                this.goalTarget = (GOAL_TARGET) rnd.Next(1,10);
                this.effect = EFFECT_TYPE.NONE;
                if (this.initPos == INIT_POSITION.FAR_LEFT) {
                    if(this.goalTarget == GOAL_TARGET.BOT_RIGHT ||
                       this.goalTarget == GOAL_TARGET.MID_RIGHT ||
                       this.goalTarget == GOAL_TARGET.TOP_RIGHT) {
                           this.targetType = (TARGET_TYPE)rnd.Next(0,2);
                       } 
                    else 
                        this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                   
                } else  {
                    this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                }
                break;

            // CHILENA and CAÑO narrow the target type only for BOT_RIGHT and TOP_RIGHT. A
            // MID_RIGHT target from FAR_LEFT still draws from all three values.
            case SHOOT_TYPE.CHILENA:
                this.initPos = (INIT_POSITION) rnd.Next(0,3);
                this.goalTarget = (GOAL_TARGET) rnd.Next(1,10);
                this.effect = EFFECT_TYPE.NONE;
                if (this.initPos == INIT_POSITION.FAR_LEFT) {
                    if(this.goalTarget == GOAL_TARGET.BOT_RIGHT ||
                       this.goalTarget == GOAL_TARGET.TOP_RIGHT) {
                           this.targetType = (TARGET_TYPE)rnd.Next(0,2);
                       } 
                    else 
                        this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                   
                } else  {
                    this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                }
                break;

			// Each _TUT case sets all four values to constants and draws no random numbers, so the
			// same shot comes out every time.
			case SHOOT_TYPE.FALTA_DER_TUT:
	                this.initPos = INIT_POSITION.FAR_LEFT;
	                this.goalTarget = GOAL_TARGET.MID_LEFT;
	                this.effect = EFFECT_TYPE.NONE;
	                this.targetType = TARGET_TYPE.FAR;
	                break;

	            case SHOOT_TYPE.FALTA_IZQ_TUT:
	                this.initPos = INIT_POSITION.FAR_RIGHT;
	                this.goalTarget = GOAL_TARGET.MID_RIGHT;
	                this.effect = EFFECT_TYPE.NONE;
	                this.targetType = TARGET_TYPE.FAR;
	                break;

			case SHOOT_TYPE.CABEZA_TUT:
			    this.initPos = INIT_POSITION.MID_RIGHT;
		        this.goalTarget = GOAL_TARGET.MID_RIGHT;
		        this.effect = EFFECT_TYPE.NONE;
		        this.targetType = TARGET_TYPE.FAR;
		        break;

			case SHOOT_TYPE.REMATE_TUT:
			    this.initPos = INIT_POSITION.MID_RIGHT;
		        this.goalTarget = GOAL_TARGET.BOT_RIGHT;
		        this.effect = EFFECT_TYPE.NONE;
		        // Among the fixed _TUT cases, this is the only one whose target type is NORMAL
		        // rather than FAR.
		        this.targetType = TARGET_TYPE.NORMAL;
		        break;

			case SHOOT_TYPE.VOLEA_TUT:
			    this.initPos = INIT_POSITION.MID_RIGHT;
		        this.goalTarget = GOAL_TARGET.TOP_RIGHT;
		        this.effect = EFFECT_TYPE.NONE;
		        this.targetType = TARGET_TYPE.FAR;
		        break;

            case SHOOT_TYPE.BICICLETA:
                this.initPos = (INIT_POSITION) rnd.Next(0,3);
                this.goalTarget = (GOAL_TARGET) rnd.Next(1,10);
                this.effect = EFFECT_TYPE.NONE;
                if (this.initPos == INIT_POSITION.FAR_LEFT) {
                    if(this.goalTarget == GOAL_TARGET.BOT_RIGHT ||
                       this.goalTarget == GOAL_TARGET.MID_RIGHT ||
                       this.goalTarget == GOAL_TARGET.TOP_RIGHT) {
                           this.targetType = (TARGET_TYPE)rnd.Next(0,2);
                       } 
                    else 
                        this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                   
                } else  {
                    this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                }
                break;

            case SHOOT_TYPE.CAÑO:
                this.initPos = (INIT_POSITION) rnd.Next(0,3);
                this.goalTarget = (GOAL_TARGET) rnd.Next(1,10);
                this.effect = EFFECT_TYPE.NONE;
                if (this.initPos == INIT_POSITION.FAR_LEFT) {
                    if(this.goalTarget == GOAL_TARGET.BOT_RIGHT ||
                       this.goalTarget == GOAL_TARGET.TOP_RIGHT) {
                           this.targetType = (TARGET_TYPE)rnd.Next(0,2);
                       } 
                    else 
                        this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                   
                } else  {
                    this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                }
                break;

			case SHOOT_TYPE.TACON:
                this.initPos = (INIT_POSITION) rnd.Next(0,3);
                this.goalTarget = (GOAL_TARGET) rnd.Next(1,10);
                this.effect = EFFECT_TYPE.NONE;
                if (this.initPos == INIT_POSITION.FAR_LEFT) {
                    if(this.goalTarget == GOAL_TARGET.BOT_RIGHT ||
                       this.goalTarget == GOAL_TARGET.MID_RIGHT ||
                       this.goalTarget == GOAL_TARGET.TOP_RIGHT) {
                           this.targetType = (TARGET_TYPE)rnd.Next(0,2);
                       } 
                    else 
                        this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                   
                } else  {
                    this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                }
                break;

            case SHOOT_TYPE.FALTA_MESSI:
                this.initPos = INIT_POSITION.FAR_LEFT;
                this.goalTarget = (GOAL_TARGET) rnd.Next(1,10);
                this.effect = EFFECT_TYPE.CURVE;
                this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                break;

            case SHOOT_TYPE.PENALTI_SUDOR:
                this.initPos = INIT_POSITION.CLOSE_CENTER;
                this.goalTarget = (GOAL_TARGET)rnd.Next(1, 10);
                this.effect = EFFECT_TYPE.NONE;
                this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                break;

            default:
                // Subtracting 1 from Next(1, 10) gives start positions 0 to 8. Effects are drawn
                // from 0 to 6, a wider range than any listed case uses.
                this.initPos = (INIT_POSITION)(rnd.Next(1, 10)-1);
                this.goalTarget = (GOAL_TARGET)rnd.Next(1, 10);
                this.effect = (EFFECT_TYPE)rnd.Next(0, 7);
                this.targetType = (TARGET_TYPE)rnd.Next(0,3);
                break;
        }
        
        if (goalTarget == GOAL_TARGET.MID_CENTER)
            goalTarget = GOAL_TARGET.BOT_CENTER;
        
        // shootType is assigned after the switch, so every case, the default included, records the
        // requested type.
        this.shootType = type;
    }
    
    public float GetTime() {
        return timeToTarget;
    }

    public GOAL_TARGET GetTarget() { return goalTarget; }
    public EFFECT_TYPE GetEffect() { return effect; }
    public INIT_POSITION GetInitPosition() { return initPos; }
    public TARGET_TYPE GetTargetType() { return targetType; }
    public SHOOT_TYPE GetShootType() { return shootType; }
	public TRAINING_SHOOT GetTrainingShoot() {return trainingShoot; }

    /// <summary>
    /// Builds a multi-line text that lists the training kind, target type, target, effect, start
    /// position, time and shoot type, each on its own line.
    /// </summary>
    public override string ToString() {
        string s = "Shoot Info:";
		s +=            "\nTipoTraining: " + this.trainingShoot.ToString();
        s +=            "\nType: " + this.targetType.ToString();
        s +=            "\nTarget: " + this.goalTarget.ToString();
        s +=            "\nEffect: " + this.effect.ToString();
        s +=            "\nInitPos: " + this.initPos.ToString();
        s +=            "\nTime: " + this.timeToTarget.ToString();
        s +=            "\nTipo: " + this.shootType.ToString();
        return s;
    }

    /// <summary>
    /// These setters overwrite fields directly. They skip the MID_CENTER remap and the FAR-to-CLOSE
    /// promotion that the constructors apply.
    /// </summary>
    public void SetTarget(GOAL_TARGET target) { goalTarget = target; }
    public void SetTargetType(TARGET_TYPE newType) { targetType = newType; }
    public void SetEffect(EFFECT_TYPE effType) { effect = effType; }
    public void SetTime(float newTime) { timeToTarget = newTime; }
    public void SetInitPosition(INIT_POSITION newPos) { initPos = newPos; }

}

/// <summary>
/// Holds only a time and a SHOOT_TYPE, so it can be stored as data; the rest of the shot is
/// generated on demand.
/// </summary>
[System.Serializable]
public class SerializableShootInfo {
    public float shootTime;
    public SHOOT_TYPE type;
    public SerializableShootInfo() {}

    /// <summary>
    /// Every call goes through the random SHOOT_TYPE constructor, so repeated calls on the same
    /// object can return different positions, targets and target types.
    /// </summary>
    public ShootInfo ToShootInfo() {
        return new ShootInfo(shootTime, type);
    }
}

[System.Serializable]
public class TrainingShoot {
	public float shootTime;
	public TRAINING_SHOOT type;

	/// <summary>
	/// When true, ToShootInfo replaces the randomly drawn goal target with the target field.
	/// </summary>
	public bool overrideTarget = false;
	public GOAL_TARGET target;
	/// <summary>
	/// The int overload of Random.Range excludes its upper bound. FALTAS picks enum values 6 to 12,
	/// FUERA_AREA picks 0 to 4, and WHATEVER picks 0 to 12. Any other training type leaves type at
	/// the enum's zero value.
	/// </summary>
	public TrainingShoot(TRAINING_TYPE tipoEntrenamiento, float varianza, float fastest, float slowest) {
		switch (tipoEntrenamiento) {
		case TRAINING_TYPE.FALTAS:
			this.type = (TRAINING_SHOOT)UnityEngine.Random.Range (6, 13);
			break;
		case TRAINING_TYPE.FUERA_AREA:
			this.type = (TRAINING_SHOOT)UnityEngine.Random.Range (0, 5);
			break;
		case TRAINING_TYPE.PENALTIS:
			this.type = TRAINING_SHOOT.PENALTI_PARADA;
			break;
		case TRAINING_TYPE.WHATEVER:
			this.type = (TRAINING_SHOOT)UnityEngine.Random.Range (0, 13);
			break;
		default:
			break;
		}

		//Tiempo de tiro
		if (varianza == 0.5) {
			this.shootTime = UnityEngine.Random.Range (fastest, slowest);
		} else {
			if (varianza < 0.5) {
				if (UnityEngine.Random.Range (0f, 1f) <= varianza) {
					this.shootTime = UnityEngine.Random.Range (fastest, slowest);
				} else {
					this.shootTime = UnityEngine.Random.Range (fastest, (slowest + fastest) / 2f);
				}
			} else {
				if (UnityEngine.Random.Range (0f, 1f) >= varianza) {
					this.shootTime = UnityEngine.Random.Range (fastest, slowest);
				} else {
					this.shootTime = UnityEngine.Random.Range ((slowest + fastest) / 2f, slowest);
				}
			}
		}
	}

	/// <summary>
	/// Builds a fresh random shot through the TRAINING_SHOOT constructor, then applies the target
	/// override if set. That override happens after the constructor's own checks, so the target is
	/// not remapped and CLOSE is not recomputed against it.
	/// </summary>
	public ShootInfo ToShootInfo() {
		ShootInfo res=new ShootInfo (shootTime, type);
		if (overrideTarget) {
			res.SetTarget (target);
		}
		return res;
	}
}
