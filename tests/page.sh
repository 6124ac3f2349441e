#!/usr/bin/env bash
# Starts the site (start.sh) and tries each job of the page through it, as a browser would:
# GET, then postbacks with the page's own state. The sample data is loaded again before each test.
cd "$(dirname "$0")/.."
bash start.sh > /tmp/redeem-start.log 2>&1 || { cat /tmp/redeem-start.log; echo "0 passed, 1 failed"; exit 1; }
URL="http://127.0.0.1:${PORT:-8080}/addRedeemManagementOption.aspx"
JAR=$(mktemp)

get() { P=$(curl -s -m 120 -b "$JAR" -c "$JAR" "$URL?$1"); }
# post QUERY FIELD=VALUE...: a postback of the page in $P
post() {
    local q=$1 f args=()
    shift
    for f in __VIEWSTATE __EVENTVALIDATION "$@"; do
        [[ $f == *=* ]] || f="$f=$(sed -n "s/.*id=\"$f\" value=\"\([^\"]*\)\".*/\1/p" <<< "$P")"
        args+=(--data-urlencode "$f")
    done
    P=$(curl -s -i -m 120 -b "$JAR" -c "$JAR" "$URL?$q" "${args[@]}")
}
# tick LIST VALUE: the form field of a CheckBoxList item, by its value
tick() { grep -o "name=\"$1\\\$[0-9]*\"[^>]*value=\"$2\"" <<< "$P" | sed "s/name=\"\([^\"]*\)\".*/\1=$2/"; }
# ticked LIST: the values of its ticked items
ticked() { grep -o "name=\"$1\\\$[0-9]*\" checked=\"checked\" value=\"[0-9]*\"" <<< "$P" | grep -o '[0-9]*"$' | tr -d '"' | paste -sd,; }
has() { grep -qF -- "$1" <<< "$P" || { echo "  expected: $1"; return 1; }; }
hasnt() { ! grep -qF -- "$1" <<< "$P" || { echo "  not expected: $1"; return 1; }; }
equal() { [ "$1" = "$2" ] || { echo "  expected '$2', got '$1'"; return 1; }; }
sql() { mysql -N pos -e "$1"; }

test_open_products() {
    get "type=1&id=1"
    has '<span id="lbHeader">Select Product</span>'
    has 'D01: Drinks'; has 'D03: Snacks'
    equal "$(ticked cblProDept)" "1,2"
    has 'P001:Coffee'; has 'P005:Muffin'; hasnt 'P004:Bagel'; hasnt 'P006:Chips'
    equal "$(ticked chkListProduct)" "1,3"
    hasnt 'disabled="disabled" id="btnAddData"'
    get "type=1&id=2"
    hasnt 'id="chkListProduct"'
    has 'disabled="disabled" id="btnAddData"'
    # with no sign-in and no fallback account in web.config, a visitor gets nothing to edit
    cp src/web.config "$JAR.config"
    sed -i '/"LangID"\|"StaffID"/d' src/web.config
    P=$(curl -s -m 120 "$URL?type=1&id=1"; mv "$JAR.config" src/web.config)
    hasnt 'Select Product'; hasnt 'id="type1"'
}

test_search() {
    get "type=1&id=1"
    post "type=1&id=1" "$(tick cblProDept 2)" "txtMaterialCode=P00" btnSearch=Search
    has 'P003:Croissant'; has 'P005:Muffin'; hasnt 'P001:Coffee'; hasnt 'P004:Bagel'
    equal "$(ticked chkListProduct)" "3"
    has 'onclick="javascript:return validatedata();'
    post "type=1&id=1" "txtMaterialCode=X9" btnSearch=Search
    hasnt 'id="chkListProduct"'
    has 'disabled="disabled" id="btnAddData"'
}

test_save_products() {
    get "type=1&id=1"
    post "type=1&id=1" "$(tick chkListProduct 2)" "$(tick chkListProduct 5)" btnAddData=Save
    has 'Location: /addRedeemManagementShopLink.aspx?type=1&id=1'
    equal "$(sql 'SELECT GROUP_CONCAT(ProductID ORDER BY ProductID) FROM RedeemPointProduct WHERE RedeemID=1')" "2,5"
    get "type=1&id=1"
    post "type=1&id=1" btnAddData=Save
    has 'Location: /addRedeemManagementShopLink.aspx?type=1&id=1'
    equal "$(sql 'SELECT COUNT(*) FROM RedeemPointProduct')" "0"
}

test_open_voucher() {
    get "type=2&id=1"
    has '<span id="lbHeader">Select Coupon/Voucher</span>'
    has '<option value="-1">Select Coupon/Voucher</option>'
    has '<option selected="selected" value="2">Voucher 100 Baht</option>'
    has '<option value="3">Free Drink Coupon</option>'
    hasnt 'id="type1"'
}

test_save_voucher() {
    get "type=2&id=2"
    post "type=2&id=2" ddListVoucher=3 btnAddData=Save
    has 'Location: /addRedeemManagementShopLink.aspx?type=2&id=2'
    equal "$(sql 'SELECT CouponVoucherTypeID, UpdateStaffID, UpdateDate > NOW() - INTERVAL 1 MINUTE FROM RedeemPointSetting WHERE RedeemID=2')" "3	1	1"
}

test_cancel() {
    get "type=1&id=1"
    post "type=1&id=1" btnCancel=Cancel
    has 'Location: /addRedeemManagement.aspx?id=1'
    equal "$(sql 'SELECT COUNT(*) FROM RedeemPointProduct')" "2"
}

pass=0 fail=0
for t in $(declare -F | awk '$3 ~ /^test_/ { print $3 }'); do
    mysql pos < db/schema.sql
    (set -e; $t)
    if [ $? = 0 ]; then pass=$((pass + 1)); echo "ok   $t"; else fail=$((fail + 1)); echo "FAIL $t"; fi
done
rm -f "$JAR"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
