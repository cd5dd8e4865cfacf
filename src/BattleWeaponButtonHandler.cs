using UnityEngine;

/// <summary>
/// 배틀 창 내부의 무기 버튼을 관리합니다
/// 스프라이트 어두워지는 연출 구현, 연출 효과 텍스트 출현, 버튼 누름 입력 핸들링 역할 담당
/// </summary>
public class BattleWeaponButtonHandler : MonoBehaviour {

    // 무기 투척기 생성 위치
    Transform pos;

    /// <summary>
    /// This public field hides the name property inherited from UnityEngine.Object, so code holding
    /// this as a plain Object reads the object's name, not this field.
    /// </summary>
    public string name;

    // 무기 타입
    public WeaponManager.WeaponType type;

    /// <summary>
    /// 무기 레벨 텍스트
    /// </summary>
    tk2dTextMesh level;
    /// <summary>
    /// 무기 가격 (미사용됨)
    /// </summary>
    tk2dTextMesh price;
    /// <summary>
    /// 무기 소지 갯수
    /// </summary>
    tk2dTextMesh count;

    /// <summary>
    /// 인덱스 번호
    /// </summary>
    public int weaponindex;
    /// <summary>
    /// 초기 스프라이트 ID
    /// </summary>
    private int first_sprite;

    /// <summary>
    /// 게임 매니저 인스턴시에 대한 레퍼런스
    /// </summary>
    private GameManager gm;
    
    /// <summary>
    /// 버튼 핸들러 오브젝트가 활성화될 시 실행되는 메서드
    /// </summary>
    void Start() {
        // prepare runs here and again on every updateNumbers call, so the text meshes and
        // throwerPos are looked up afresh each time; updateNumbers may be called before Start.
        prepare();
    }

    /// <summary>
    /// 준비합니다
    /// </summary>
    void prepare()
    {
        // 게임매니저 얻어오기
        gm = GameManager.Instance;

        // 레벨 얻어오기
        level = transform.Find("level").GetComponent<tk2dTextMesh>();

        // 소지갯수 얻어오기
        count = transform.Find("count").GetComponent<tk2dTextMesh>();

        // 무기 투척기 생성 위치
        pos = GameObject.Find("throwerPos").transform;

        // 무기 스프라이트 얻어오기
        first_sprite = GetComponent<tk2dSprite>().spriteId;
    }

    /// <summary>
    /// 무기 투척기 생성 위치에 무기 투척기 생성하는 메서드
    /// </summary>
    void makeThrowerInPosition()
    {
        // 만약 테스트 모드라면
        if (gm.testMode)
        {
            // 무기 투척기들 찾기
            foreach (GameObject thrower in GameObject.FindGameObjectsWithTag("thrower"))
            {
                // 무기 투척기들 파괴하기
                Destroy(thrower);
            }

            // 현재 무기의 투척기 생성
            GameObject t = (GameObject)Instantiate(WeaponManager.Instance.getWeaponThrower(this.type), pos.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            // 만약 무기 투척기 생성위치 X가 0보다 크다면
            if (pos.position.x > 0)
                // 무기 투척기 스케일 뒤집기
                t.transform.localScale = new Vector3(-t.transform.localScale.x, t.transform.localScale.y, 1);
            
            // 타겟을 무기 투척기 생성 위치로 불러오기
            gm.targetToThrowerPos();
        }
        // 일반적인 상황이라면
        else if (WeaponManager.Instance.getWeaponCountInInventory(this.type) > 0)
        {
            // 무기 투척기들 파괴하기
            foreach (GameObject thrower in GameObject.FindGameObjectsWithTag("thrower"))
            {
                // Every object tagged thrower in the scene is destroyed before the new one is
                // created, so only one thrower is left, whatever weapon it belonged to.
                Destroy(thrower);
            }

            // 현재 무기의 투척기 생성
            GameObject t = (GameObject)Instantiate(WeaponManager.Instance.getWeaponThrower(this.type), pos.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            // 만약 무기 투척기 생성위치 X가 0보다 크다면
            if (pos.position.x > 0)
                // 무기 투척기 스케일 뒤집기
                t.transform.localScale = new Vector3(-t.transform.localScale.x, t.transform.localScale.y, 1);

            // 타겟을 무기 투척기 생성 위치로 불러오기
            gm.targetToThrowerPos();
        }
    }

    /// <summary>
    /// 외부 클래스에서 숫자 텍스트들을 갱신하는 메서드
    /// </summary>
    public void updateNumbers(bool list=false)
    {
        // 우선 준비하기
        prepare();

        // 일반 상황이라면
        if (!GameManager.Instance.testMode)
        {
            // 소지 갯수 텍스트를 소지 갯수로 갱신
            count.text = "X" + WeaponManager.Instance.getWeaponCountInInventory(type);
            // 레벨 텍스트를 무기 레벨로 갱신
            level.text = "" + WeaponManager.Instance.getWeaponLevel(type);
        }
        // 테스트 모드라면
        else
        {
            // 소지 갯수는 표시하지 않음
            count.text = "-";

            // 레벨 텍스트를 무기 레벨로 갱신
            level.text = "" + WeaponManager.Instance.getWeaponLevel((WeaponManager.WeaponType)weaponindex);
        }

        // 만약 리스트라면
        if (list)
        {
            // 레벨 텍스트의 크기를 1로
            level.transform.localScale = Vector3.one;
            // 소지 갯수 텍스트의 크기를 1.5배로
            count.transform.localScale = Vector3.one * 1.5f;
            // 소지 갯수 텍스트의 위치를 조정
            count.transform.localPosition = new Vector3(0, -5.4f);
        }

    }
}
