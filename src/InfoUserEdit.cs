/*
 * Profile editor that shows the signed-in user's face, name, gender, career and signature,
 * collects edits in fields and labels, and saves them when the panel moves out. UpdateInfo resets
 * the pending values from SoftGlobal.userInfo and starts the face download. The photo and gender
 * pickers only change local fields and labels, but a career pick requests role data at once.
 * Saving runs as a chain of callbacks: EditUserInfo, then a name request if the name changed, then
 * a gender request if it changed, then EditUserOver. EditUserOver counts the remaining changes and
 * posts the whole user record once if anything changed.
 */
using System.Collections;
using UnityEngine;

public class InfoUserEdit : InfoBasePanel
{
	public UITexture m_texIcon;
	public UILabel m_labelName;
    public UILabel m_labelGender;
    public UILabel m_labelCareer;
    public UILabel m_labelSign;

    public UISprite m_sptEditName;
    public UISprite m_sptEditGender;
    public UISprite m_sptEditCareer;

    //对象池
    private SoftManager manager;

    /// <summary>
    /// Pending values: newIcon stays empty until a photo is picked, and UpdateInfo seeds the role
    /// and gender fields from the current user.
    /// </summary>
    private string newIcon;
    private int genderIndex;
    private int roleType;
    private int roleIndex;
    private string roleName;
    /// <summary>
    /// Counts changes found during one save. EditUserInfo resets it and EditUserOver reads it.
    /// </summary>
    private int editCounter;

    public override void Init()
    {
        if (manager == null)
        {
            manager = SoftManager.Singleton();
        }
        
        base.Init();
    }

    public override void UpdateInfo()
    {
        // Clears pending edits so values left from an earlier opening are not saved.
        this.newIcon = string.Empty;
        this.roleType = 0;
        this.roleIndex = 0;
        roleName = SoftGlobal.userInfo.career;

        //刷新默认UI界面信息
        genderIndex = SoftGlobal.userInfo.gender;
        m_texIcon.mainTexture = SoftDefault.GetDefaultFace();
        m_labelName.text = SoftGlobal.userInfo.name;
        // SoftGlobal.userInfo.gender is used directly as an index into SoftString.Gender.
        m_labelGender.text = SoftString.Gender[SoftGlobal.userInfo.gender];
        m_labelCareer.text = SoftGlobal.userInfo.career;
        m_labelSign.text = SoftGlobal.userInfo.declare;

        //文本框初始化，选中全文
        UIInput[] uiInputs = this.GetComponentsInChildren<UIInput>();
        foreach (UIInput item in uiInputs)
        {
            // Each input starts with its label's current text and selects all of it on focus, so
            // typing replaces it.
            item.value = item.label.text;
            item.selectAllTextOnFocus = true;
        }

        ReSetIcons();
        
        //这里开始下载头像
        StartCoroutine(StartLoadImage());
    }

    public override void MoveOut()
    {
        EditUserInfo();
    }

    //开始下载图像
    private IEnumerator StartLoadImage()
    {
        // The download is started on a later frame than the UpdateInfo call that began it.
        yield return new WaitForSeconds(0.01f);

        // Only a face value containing ".png" is downloaded; otherwise the default face set in
        // UpdateInfo stays.
        if (SoftGlobal.userInfo.face.Contains(".png") && m_texIcon != null)
        {
            GameObject loader = GamePoolManager.GetInstance().AddObject(EGameProps.PicLoaderWT);
            loader.GetComponent<ImageLoaderWT>().LoadImage(SoftGlobal.userInfo.face, m_texIcon, EImageType.UserImage, null);
        }
    }

    //UI布局
    public void ReSetIcons()
    {
        //名字编辑
        Vector3 vec;
        vec = Vector3.zero;
        // Each edit sprite is offset by half the label width plus half the sprite width plus 20.
        // For a 200-wide label and a 40-wide sprite that is 140, which with centred pivots leaves
        // a 20-unit gap after the label.
        vec.x = (m_labelName.width + m_sptEditName.width) * 0.5f + 20.0f;
        m_sptEditName.transform.localPosition = m_labelName.transform.localPosition + vec;

        //性别编辑
        vec = Vector3.zero;
        vec.x = (m_labelGender.width + m_sptEditGender.width) * 0.5f + 20.0f;
        m_sptEditGender.transform.localPosition = m_labelGender.transform.localPosition + vec;

        //职业编辑
        vec = Vector3.zero;
        vec.x = (m_labelCareer.width + m_sptEditCareer.width) * 0.5f + 20.0f;
        m_sptEditCareer.transform.localPosition = m_labelCareer.transform.localPosition + vec;

        //按照设定Enabled、Disabled布局
        m_sptEditName.gameObject.SetActive(false);
        m_sptEditGender.gameObject.SetActive(false);
        // Bit 1 of nameModify shows the name edit sprite and bit 2 the gender one: nameModify 3
        // shows both, 0 shows neither. The career sprite is not toggled here.
        if ((SoftGlobal.userInfo.nameModify & 1) == 1)
        {
            m_sptEditName.gameObject.SetActive(true);
        }

        //按照设定Enabled、Disabled布局
        if ((SoftGlobal.userInfo.nameModify & 2) == 2)
        {
            m_sptEditGender.gameObject.SetActive(true);
        }
    }

    /*-------------------View - Listener----------------------*/
    public void OnEditIcon()
    {
        manager.GetPhoto().receiver = this.m_texIcon.gameObject;
        manager.GetPhoto().OpenFace(this.EditIconOver); //打开头像选择
    }

    /// <summary>
    /// Only records the chosen file path and flags the link icon for refresh; EditUserOver saves
    /// the face later.
    /// </summary>
    private void EditIconOver(int code)
    {
        this.newIcon = manager.GetPhoto().filePath;
        SoftGlobal.updataList[EInfoType.UpdateLinkIcon] = true;
    }

    //编辑性别
    public void OnEditGender()
    {
        manager.GetWindowTips().ShowFliter(EGameProps.FliterGender, this.SelectGenderOver);
    }

    private void SelectGenderOver(object obj)
    {
        MicroData data = obj as MicroData;
        // The picked text is mapped back to its index by searching SoftString.Gender. If nothing
        // matches, genderIndex keeps its earlier value.
        m_labelGender.text = data.data;

        for (int i = 0; i < SoftString.Gender.Length; i++)
        {
            if (data.data.Equals(SoftString.Gender[i]))
            {
                this.genderIndex = i;
                break;
            }
        }
    }

    //编辑职业
    public void OnEditCareer()
    {
        manager.GetWindowTips().ShowFliter(EGameProps.FliterRole, this.CareerFliterOver);
    }

    //改变职业
    private void CareerFliterOver(object obj)
    {
        SelectFliter selector = obj as SelectFliter;
        // Finds the entry whose index equals the picked roleIndex in the list for the picked
        // roleType. Without a match the pending role stays unchanged.
        for (int i = 0; i < SoftGlobal.roleDic[selector.roleType].Count; i++)
        {
            if (selector.roleIndex == SoftGlobal.roleDic[selector.roleType][i].index)
            {
                this.roleType = selector.roleType;
                this.roleIndex = selector.roleIndex;
                this.roleName = SoftGlobal.roleDic[selector.roleType][i].data;
                this.m_labelCareer.text = roleName;
                break;
            }
        }

        EditUserRole();
    }

    //请求职业更新
    private void EditUserRole()
    {
        // A role request is sent only when the picked role name differs from the saved career.
        if (!SoftGlobal.userInfo.career.Equals(this.roleName))
        {
            //request
            LoadingManager.LoadRoleInfo(
                    LoadCareerInfoOver,
                SoftGlobal.userInfo.ID,
                SoftGlobal.userInfo.name,
                this.roleType,
                this.roleIndex);
        }
    }

    private void LoadCareerInfoOver(int code)
    {
        // The label text changes here, so the edit sprite is placed again with the same offset
        // rule as ReSetIcons.
        m_labelCareer.text = string.Format("lv {0} {1}", SoftGlobal.roleInfo.roleLevel, this.roleName);

        Vector3 vec = Vector3.zero;
        vec.x = (m_labelCareer.width + m_sptEditCareer.width) * 0.5f + 20.0f;
        m_sptEditCareer.transform.localPosition = m_labelCareer.transform.localPosition + vec;
    }

    //编辑完成回复
    private void EditUserOver(int code)
    {
        // Name and gender changes were counted earlier in the chain; these checks add signature,
        // face and career changes. If nothing changed at all, nothing is posted.
        if (!SoftGlobal.userInfo.declare.Equals(m_labelSign.text))
        {
            editCounter++;
        }

        if (!this.newIcon.Equals(string.Empty))
        {
            editCounter++;
        }

        if (!SoftGlobal.userInfo.career.Equals(this.roleName))
        {
            editCounter++;
        }

        if (editCounter == 0)
        {
            return;
        }

        SoftGlobal.updataList[EInfoType.UserInfo] = true;
        if (!string.IsNullOrEmpty(newIcon))
        {
            SoftGlobal.userInfo.face = newIcon;
        }

        if (!string.IsNullOrEmpty(m_labelSign.text))
        {
            SoftGlobal.userInfo.declare = m_labelSign.text;
        }

        if (!SoftGlobal.userInfo.career.Equals(this.roleName))
        {
            // Career stats are copied from SoftGlobal.roleInfo, the same data LoadCareerInfoOver
            // reads after the role request.
            SoftGlobal.userInfo.career = roleName;
            SoftGlobal.userInfo.grade = SoftGlobal.roleInfo.levelName;
            SoftGlobal.userInfo.ATK = SoftGlobal.roleInfo.roleATK;
            SoftGlobal.userInfo.BP = SoftGlobal.roleInfo.roleBP;
            SoftGlobal.userInfo.HP = SoftGlobal.roleInfo.roleHP;
        }

        // The whole user record goes out in one request.
        manager.net.PostUserUpdate(null, SoftGlobal.userInfo);

        // Done after posting, so the request carries the full path while the local record keeps
        // the short name.
        if (newIcon.Contains("/Face.png"))
        {
            SoftGlobal.userInfo.face = "Face.png";
        }
    }

    public void EditUserInfo()
    {
        Debuger.Log(" On  Edit User Info....  ");
        this.editCounter = 0;

        // With an ID of zero or less the name and gender requests are skipped and only
        // EditUserOver runs.
        if (SoftGlobal.userInfo.ID <= 0)
        {
            EditUserOver(0);
        }
        else
        {
            StartEditByName();
        }
    }

    private void StartEditByName()
    {
        //编辑名称
        if (!SoftGlobal.userInfo.name.Equals(m_labelName.text))
        {
            editCounter++;
            // The gender step continues from EditNameOver once the name request returns.
            manager.net.PostUserName(EditNameOver, SoftGlobal.userInfo.ID, m_labelName.text);
        }
        else
        {
            EditUserGender();
        }
    }

    private void EditUserGender()
    {
        //编辑性别
        if (SoftGlobal.userInfo.gender != this.genderIndex)
        {
            editCounter++;

            // XOR toggles bit 2, so a set bit is cleared and the gender edit sprite hides. The
            // local gender is updated right after the request starts, before its reply.
            SoftGlobal.userInfo.nameModify ^= 2;
            LoadingManager.SetUserGender(EditUserOver, SoftGlobal.userInfo.ID, SoftGlobal.userInfo.name, this.genderIndex);
            SoftGlobal.userInfo.gender = this.genderIndex;
        }
        else
        {
            EditUserOver(1);
        }
    }

    //编辑名称完成
    private void EditNameOver(string txt)
    {
        Debuger.Log("Edit  Name   Over.   " + txt);
        // XOR toggles bit 1: nameModify 3 becomes 2, which hides the name edit sprite. The new
        // name is also written to the auth config.
        SoftGlobal.userInfo.nameModify ^= 1;
        SoftGlobal.userInfo.name = m_labelName.text;
        SoftGlobal.config.Auth.name = m_labelName.text;

        EditUserGender();
    }
}
